/*
 * Empty component: enabling or disabling it has no effect.
 */
using UnityEngine;
using UnSlot = UnitySlot;

namespace SizzlingHotDeluxe
{
    public class InfoSound : MonoBehaviour
    {
        void OnEnable()
        {
        }

        void OnDisable()
        {
        }
    }
}
