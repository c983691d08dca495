/*
 * Extends the risk step controller so that, after the base step handling, the current step count
 * is shown in a sprite number.
 */
using UnityEngine;
using UnitySlot;

namespace Slots.Scripts.UI.Slots.Keks {
    public class KeksRiskStepController : RiskStepController {

        [SerializeField]
        private SpriteNumber stepNumber = null;

        protected override void DoubleNextStepMessage() {
            base.DoubleNextStepMessage();
            stepNumber.Value = step;
        }
    }
}
