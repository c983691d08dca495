/*
 * Declares an empty component with no fields or behaviour.
 */
using UnityEngine;

namespace Monkey
{
    public class StartBonusGame : MonoBehaviour
    {}
}
