/*
 * Sits on a slot tile or its radio selector: a click moves SlotsList to this item's index, and a
 * tile's OnRefresh handler, as in SlotItemActionsDemo, then calls DoCenter to scroll the tile into
 * the middle.
 */
using UnityEngine;

public class SlotItemCenterOnClick : MonoBehaviour {
	#region Public props
		public GameObject Item;
		public int ItemIndex;
		#endregion
	
		#region Private props
		private AudioController audioController;
		#endregion
	
        void Start() {
            // The arrow sound comes from the object tagged "SlotArrowControl"; without it,
            // centering stays silent.
            var soundController = GameObject.FindGameObjectWithTag("SlotArrowControl");

            if (soundController != null) {
                audioController = soundController.GetComponent<AudioController>();
            }
        }
        
		//Нажатие на кнопку для определения отцентровки слота
		public void OnClick() {

                var slotsList = GameObject.FindGameObjectWithTag("SlotsList");
                if (slotsList != null) {
                    var list = slotsList.GetComponent<SlotsList>();
                    if (list != null) {
                        if (list.GetCurrentPosition() != ItemIndex) {
                            list.SetCurrentPosition(ItemIndex);
						}
                    }
                }
        }
		
		public void DoCenter(bool needSound) {
			// auto-center on selected item
			UICenterOnChild centerOn = NGUITools.FindInParents<UICenterOnChild>(Item);
			UIPanel panel = NGUITools.FindInParents<UIPanel>(Item);

			if (centerOn != null) {
				// A disabled centering component skips the move, but the sound still plays.
				if (centerOn.enabled) {
					centerOn.CenterOn(transform);
				}

				if (audioController != null && needSound) {
					audioController.Play();
				}
			} else if (panel != null && panel.clipping != UIDrawCall.Clipping.None) {
				UIScrollView scrollView = panel.GetComponent<UIScrollView>();
				// The target offset is the negated item position in panel space; an axis the
				// scroll view can't move keeps its current offset, and SpringPanel animates there
				// with strength 6.
				Vector3 vector = -panel.cachedTransform.InverseTransformPoint(transform.position);
				if (!scrollView.canMoveHorizontally) {
					vector.x = panel.cachedTransform.localPosition.x;
				}

				if (!scrollView.canMoveVertically) {
					vector.y = panel.cachedTransform.localPosition.y;
				}
		
				SpringPanel.Begin(panel.cachedGameObject, vector, 6f);
			}
		}
}
