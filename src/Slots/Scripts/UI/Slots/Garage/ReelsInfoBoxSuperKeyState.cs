/*
 * On each enable, shows progress toward a super key from BonusGameKeys.GetDoubleKeysCounter:
 * arrows with an index below the count are shown, and only the arrow numbered by the count, capped
 * at DOUBLE_KEYS_FOR_SUPER_KEY, keeps its Animator enabled. E.g. a count of 2 shows arrows 0 and 1
 * and animates arrow 1. The back sprite switches to its second entry once the count reaches the
 * threshold.
 */
using UnityEngine;
using Color = UnityEngine.Color;

namespace Slots.Scripts.UI.Slots.Garage
{
    public class ReelsInfoBoxSuperKeyState : MonoBehaviour
    {
        [SerializeField]
        private Animator[] arrows;

        [SerializeField]
        private Sprite[] backForSuperKeyInfo;

        [SerializeField]
        private SpriteRenderer backForSuperKey;

        void OnEnable()
        {
            for (int i = 0; i < arrows.Length; i++)
            { 
                arrows[i].gameObject.SetActive(i < BonusGameKeys.GetDoubleKeysCounter());
                arrows[i].GetComponent<Renderer>().enabled = true;
                if (BonusGameKeys.GetDoubleKeysCounter() < BonusGameKeys.DOUBLE_KEYS_FOR_SUPER_KEY)
                {
                    arrows[i].enabled =  i + 1 == BonusGameKeys.GetDoubleKeysCounter();
                }
                else
                {
                    arrows[i].enabled = i + 1 == BonusGameKeys.DOUBLE_KEYS_FOR_SUPER_KEY;   
                }
            }

            backForSuperKey.sprite = BonusGameKeys.GetDoubleKeysCounter() >= BonusGameKeys.DOUBLE_KEYS_FOR_SUPER_KEY ? backForSuperKeyInfo[1] : backForSuperKeyInfo[0];
        }
    }
}
