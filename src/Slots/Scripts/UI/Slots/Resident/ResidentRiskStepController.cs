/*
 * Keeps visible only the riskValues object for the current risk step, and refreshes only when the
 * step changes.
 */
using UnityEngine;

namespace Slots.Scripts.UI.Slots.Resident
{
    /// <summary>
    /// 绑定9042-gntino_obertas
    /// </summary>
    public class ResidentRiskStepController : RiskStepController
    {
      [SerializeField] private GameObject[] riskValues;
        private int lastStepValue;
        protected override void Update()
        {
            if (lastStepValue != step)
            {
                SetValue(step);
            }
        }

        void SetValue(int step)
        {
            for (int i=0;i<riskValues.Length;++i) {
                // Step 1 shows riskValues[0]; step 0, or a step past the array, shows none.
                riskValues[i].SetActive(i+1 == step);
            }
            lastStepValue = step;
        }
    }
}
