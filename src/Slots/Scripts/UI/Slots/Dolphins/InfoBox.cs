/*
 * Shows one of the configured localization keys in a label, with both values formatted as money
 * for {0} and {1}; an out-of-range state leaves the text unchanged.
 */
using UnityEngine;

namespace Slots.Scripts.UI.Slots.Dolphins
{
    public class InfoBox : MonoBehaviour
    {
        [SerializeField]
        private string[] infoBoxTexts;

        [SerializeField]
        private UILabel text;

        public void SetInfoState(int state,double value1=0,double value2=0)
        {
            if(state < 0 || state >= infoBoxTexts.Length)
            {
                return;
            }

            text.text=string.Format(Localization.Get(infoBoxTexts[state]),StringUtil.FormatMoney(value1),
                StringUtil.FormatMoney(value2));
        }
    }
}
