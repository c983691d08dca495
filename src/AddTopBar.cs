/*
 * Adds a top bar prefab under this object on wake, picking the demo prefab and the demo height
 * when the session is not real or is offline.
 */
using UnityEngine;
using Core.Server;

public class AddTopBar : MonoBehaviour {

  public float demoTopBarHeight;
  public float realTopBarHeight;

  void Awake() {
    LogUtil.D(this, "Get top container...");
    GameObject topContainer;
    bool demoMode = !SessionData.Instance.IsRealMode || SessionData.Instance.IsOfflineMode;
    if (demoMode) {
      topContainer = Resources.Load("Prefabs/Common/TopContainerDemo") as GameObject;
    } else {
      topContainer = Resources.Load("Prefabs/Common/TopContainer") as GameObject;
    }
    LogUtil.D(this, "Get top container...ok");
    float anchorHeight = demoMode ? demoTopBarHeight : realTopBarHeight;
    
    var go = NGUITools.AddChild(gameObject, topContainer);

    UIWidget topBar = go.GetComponent<UIWidget>();
    topBar.SetAnchor(gameObject);
    // Relative 1 is the parent's top edge, so the bottom sits anchorHeight below it; a height of
    // 80 gives an 80-unit bar.
    topBar.bottomAnchor.Set(1, -anchorHeight);
    topBar.topAnchor.Set(1, 1);
    topBar.UpdateAnchors();        // Forces the widget to update the anchors.
  }
}
