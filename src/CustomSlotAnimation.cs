/*
 * Base for scene components whose Play returns an enumerator for a caller to run as a coroutine.
 */
using System.Collections;

using UnityEngine;

public abstract class CustomSlotAnimation : MonoBehaviour
{
    public abstract IEnumerator Play();
}
