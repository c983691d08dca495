/*
 * On click, moves the slots list to the slot named SlotId, matched case-insensitively, then closes
 * the Welcome popup whether or not a match is found.
 */
using UnityEngine;
using Core.Server;

public class WelcomePopupPlayController : MonoBehaviour {

  public string SlotId;

  private void OnClick() {
    var slotsListObject = GameObject.FindGameObjectWithTag("SlotsList");
    if (slotsListObject != null) {
      var slotList = slotsListObject.GetComponent<SlotsList>();
      foreach (var slot in slotList.slots) {
        if (slot.name.ToLower().Equals(SlotId.ToLower())) {
          var itemIndex = slot.GetComponent<SlotItemCenterOnClick>().ItemIndex;
          // A matching slot with index 0 leaves the position unchanged.
          if (itemIndex != 0) {
            slotList.SetCurrentPosition(itemIndex);
          }
        }
      }
    }

    PopupManager.Close("Welcome");
  }
}
