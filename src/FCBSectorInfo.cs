/*
 * Holds a serialized integer symbol code for a sector object.
 */
using UnityEngine;

public class FCBSectorInfo : MonoBehaviour {
    public int symbolCode;
}
