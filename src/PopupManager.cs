using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Core.Server;

/// <summary>
/// Popup bookkeeping is static and shared by every manager instance; the static methods need Awake
/// to have set Manager first.
/// </summary>
public class PopupManager : MonoBehaviour {
  /// <summary>
  /// Order of opening is the stacking order: a popup's index in this list becomes its depth
  /// multiplier.
  /// </summary>
  private static List<string> OpenedPopupNames = new List<string>();                        // Database of opened popups
  private static IDictionary<string, GameObject> OpenedPopupsObjects = new Dictionary<string, GameObject>();        // Instances of popup objects

  private static PopupManager Manager;        // Instance of PopupManager  
  private static string CurrentPopupName;        // Name of last opened popup

  private string PopupSource;        // Source of popup
  /// <summary>
  /// A widget depth of 100 or more is lowered in steps of 100 until it is below 100, then 100 per
  /// multiplier is added. Example: depth 250 becomes 50, and with multiplier 2 it ends at 250.
  /// </summary>
  private const int MAX_DEPTH_LEVEL = 199;
  private const int DEPTH_STEP = 100;
  
  public static GameObject Instance
  {
    get;
    set;
  }

  /************************************************\
   * ============= Unity events ==================*
  \************************************************/

  /// <summary>
  /// Attaches PopupManager component to GameObject "Manager".
  /// Instantiates "Manager".
  /// </summary>
  void Awake () {
    // The last manager to wake becomes the shared instance.
    Instance = gameObject;
    Manager = Instance.GetComponent<PopupManager>();
    SessionData.Instance.IsPopupShowed = false;        // Flag of opened popup (extra security)
  }

  /// <summary>
  /// Restores the shared references if they are lost after Awake.
  /// </summary>
  void Update() {
    if (Instance == null) {
      Instance = gameObject;
    }

    if (Manager == null) {
      Manager = Instance.GetComponent<PopupManager>();
    }
  }

  /************************************************\
   * ========== Popup control methods ============ *
  \************************************************/

  /// <summary>
  /// Opens popup by name provided in parameter popupName.
  /// </summary>
  /// <param name="popupName">Name of popup GameObjects prefab</param>
  public static void Open(string popupName) {
    if (!string.IsNullOrEmpty(popupName)) {
      // Connection-lost popups are never shown in offline mode.
      if (popupName.StartsWith("LostConnection") && SessionData.Instance.IsOfflineMode) {
        return;
      }

      // Only one of the two connection-lost popups is open at a time.
      if (popupName.Equals("LostConnectionDemo") && IsPopupOpened("LostConnection")) {
        Close("LostConnection"); // demo popup will override real connection problem popup
      }

      if (popupName.Equals("LostConnection") && IsPopupOpened("LostConnectionDemo")) {
        Close("LostConnectionDemo"); // real connection problem popup will override demo popup
      }

      // popups in which server responses or without which we cant work
      if (popupName.Equals("LostConnection") || popupName.Equals("LostConnectionDemo")) {
        // The system preloader is closed so it does not cover a connection-lost popup.
        CloseSystemPopup();
      }

      // Autoplay is stopped on every call, even when the popup is already open or its prefab is
      // missing.
      Manager.DisableAutoPlay(); //turn off autoplay
      Manager.OpenPopup(popupName);
    }
  }

  public static void OpenSystemPopup() {
    // This bypasses Open, so autoplay keeps running.
    Manager.OpenPopup("SystemPreloader");
  }

  public static void CloseSystemPopup() {
    Manager.ClosePopup("SystemPreloader");
  }

  /// <summary>
  /// Closes popup by name provided in parameter popupName.
  /// </summary>
  /// <param name="popupName">Name of popup GameObjects prefab</param>
  public static void Close(string popupName) {
    if (!string.IsNullOrEmpty(popupName)) {
      Manager.ClosePopup(popupName);
    }
  }

  /// <summary>
  /// Closes all opened popups
  /// </summary>
  public static void CloseAllPopups() {
    LogUtil.D(Manager, "Start closing all popups...");
    // Every child of the manager's object is destroyed, including objects that were not opened
    // through OpenPopup. The outer loop repeats until none remain.
    while (Instance.transform.childCount != 0) {
      foreach (Transform tran in Instance.transform) {
        NGUITools.Destroy(tran.gameObject);
        LogUtil.D(Manager, string.Format("Popup [{0}] was closed.", tran.name));
      }
    }
    CurrentPopupName = string.Empty;
    OpenedPopupNames.Clear();
    OpenedPopupsObjects.Clear();
    // The bookkeeping is cleared only after the objects have been destroyed.
    SessionData.Instance.IsPopupShowed = false;
    Resources.UnloadUnusedAssets();
    LogUtil.D(Manager, "Finish closing all popups.");
  }

  /// <summary>
  /// Used to set popups depth on initialization.
  /// </summary>
  public static void SetDepthForChild(GameObject parent, int multiplier = 1) {
    Manager.SetChildDepth(parent, multiplier);
  }

  /************************************************\
   * ======== Inner methods and variables ======== *
  \************************************************/

  public void OpenPopup(string popupName) {
    // A name that is already open is not opened again.
    if (!OpenedPopupNames.Contains(popupName)) {
      var popup = GetPopup(popupName);
      if (popup != null) {
        LogEvent(popupName);
        CurrentPopupName = popupName;
        OpenedPopupNames.Add(popupName);
        OpenedPopupsObjects.Add(popupName, NGUITools.AddChild(gameObject, popup));
        // All popups are re-layered after each open so the new one sits on top.
        SetAllPopupsDepth();
        SessionData.Instance.IsPopupShowed = true;
        LogUtil.D(this, string.Format("Popup [{0}] was opened.", popupName));
      }
      else {
        LogUtil.D(this, string.Format("[ERROR] Popup [{0}] does not exist.", popupName));
      }
    }
    else {
      LogUtil.D(this, string.Format("[ERROR] Popup [{0}] is already opened.", popupName));
    }
    // A source set by SetPopupSource applies only to the next open attempt, whether or not it
    // succeeds.
    PopupSource = null;
  }

  private void SetAllPopupsDepth() {
    var i = 0;
    foreach (string key in OpenedPopupNames) {
      var depth = i;
      // The preloader gets a multiplier of Count + 1, which puts it above every other open popup
      // whatever its place in the list.
      if (key == "SystemPreloader") {
        depth = OpenedPopupsObjects.Count + 1;
      }
      var go = OpenedPopupsObjects[key];
      if (go != null) {
        var popupObject = go.GetComponent<UIWidget>();
        if (popupObject != null) {
          SetDepth(popupObject, depth);
        }
        // The first popup in the list has multiplier 0, so its widgets keep their reduced depth.
        SetChildDepth(go, depth);
      }
      i++;
    }
  }

  /// <summary>
  /// Recursive, so nested widgets at any level get the same multiplier.
  /// </summary>
  private void SetChildDepth(GameObject parent, int multiplier) {
    foreach (Transform tran in parent.transform) {
      var child = tran.GetComponent<UIWidget>();
      if (child != null) {
        SetDepth(child, multiplier);
      }
      if (tran.childCount > 0) {
        SetChildDepth(tran.gameObject, multiplier);
      }
    }
  }

  private void SetDepth(UIWidget popupObject, int multiplier) {
    var startDepth = GetStartDepth(popupObject.depth);
    var finishDepth = GetFinishDepth(startDepth, multiplier);
    popupObject.depth = finishDepth;
  }

  private int GetStartDepth(int startDepth) {
    if (startDepth >= DEPTH_STEP) {
      for (; startDepth >= DEPTH_STEP; startDepth -= DEPTH_STEP) {};
    }
    return startDepth;
  }

  private int GetFinishDepth(int startDepth, int multiplier) {
    return startDepth + DEPTH_STEP * multiplier;
  }

  public void SetPopupSource(string source) {
    PopupSource = source;
    LogUtil.D("[PopupManager] PopupSource => " + PopupSource);
  }

  public static string GetOpenedPopupName() {
    return CurrentPopupName;
  }

  public void ClosePopup(string popupName) {
    if (OpenedPopupNames.Contains(popupName)) {
      var popup = OpenedPopupsObjects[popupName];
      if (popup != null) {
        NGUITools.Destroy(OpenedPopupsObjects[popupName]);
      }
      // Closing clears the current name instead of restoring the previous popup, and clears the
      // shown flag even when other popups stay open.
      CurrentPopupName = string.Empty;
      OpenedPopupNames.Remove(popupName);
      OpenedPopupsObjects.Remove(popupName);
      SessionData.Instance.IsPopupShowed = false;
      Resources.UnloadUnusedAssets();
      LogUtil.D(Manager, string.Format("Popup [{0}] was closed.", popupName));
    }
  }

  public static bool IsPopupOpened(string popupName) {
    // An object destroyed elsewhere still counts as open until ClosePopup removes its entry.
    return OpenedPopupsObjects.ContainsKey(popupName);
  }

  public static bool IsOpenedPopupExist() {
    if (OpenedPopupsObjects == null) {
      return false;
    }
    return OpenedPopupsObjects.Count > 0;
  }

  private GameObject GetPopup(string popupName) {
    GameObject popup = null;
    try {
      // Returns null when the prefab is missing or loading throws; OpenPopup then logs and skips
      // it.
      popup = Resources.Load(string.Format("Prefabs/Popup/{0}", popupName)) as GameObject;
    } catch {
      LogUtil.E(this, string.Format("Error load prefab of popup [{0}], current opened popup [{1}]", popupName, StringUtil.Dic2Str(OpenedPopupsObjects)));
    }
    return popup;
  }

  /// <summary>
  /// Remembers that the statuses popup was opened and resolves the popup source.
  /// </summary>
  /// <param name="popupName">Name of popup GameObjects prefab</param>
  private void LogEvent(string popupName) {
    if (popupName.Equals("StatusShortInfo") || popupName.Equals("StatusFullInfo")) {
      if (!GamePrefs.GetBool("isOpenStatusesPopup", false)) {
        GamePrefs.Add("isOpenStatusesPopup", true);
      }
    }
    // A default source is resolved only when none was set: any scene other than "Gamehall" counts
    // as the slot menu.
    if (PopupSource == null) {
      PopupSource = "from_gamehall";
      if (!UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("Gamehall")) {
        PopupSource = "from_slotmenu";
      }
    }
  }

  private void DisableAutoPlay() {
    var scene_name = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
    // Only slot-menu scenes have autoplay to stop; the message goes to every component under the
    // container.
    if (scene_name.StartsWith("Slotmenu")) {
      var gameContainer = GameObject.FindGameObjectWithTag("SlotMenuGameContainer");
      if (gameContainer != null) {
        gameContainer.BroadcastMessage("DisableAutoplayMessage");
      }
    }
  }
}
