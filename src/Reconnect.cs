/*
 * Reconnects from whichever scene is active after a connection loss. TryReconnect finds the
 * scene's main controller and marks the session logged out. It then hides the popup content behind
 * the system popup for 3.5 seconds, checks the device network and pings the server. If the server
 * answers, the current game's error flag is cleared, the controller is re-initialised and all
 * popups close; otherwise the popup content returns so the user can retry. For slot scenes the
 * current game is first marked done and in error, and any risk or bonus round is ended.
 */
using System.Collections;
using System.Collections.Generic;
using Core.Server;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnitySlot;


public class Reconnect : BaseController{
    private const string SlotContainer = "SlotMenuGameContainer";

    public GameObject PopupContainer;

    private BaseController controller;

    public void TryReconnect()
    {
        RetryConnect();
    }

    private IEnumerator ShowProgressAndTryConnect() {
        LogUtil.D("Start fake progress...");

        PopupContainer.SetActive(false);
        PopupManager.OpenSystemPopup();

        yield return new WaitForSeconds(3.5f);

        ReconnectScene();

        yield return 0;
    }

    private void HideFakeProgress() {
        PopupManager.CloseSystemPopup();
        PopupContainer.SetActive(true);

        LogUtil.D("Start fake progress...ok");
    }

    private void RetryConnect() {
        LogUtil.D("Application.loadedLevelName: " + SceneManager.GetActiveScene().name);
        // GetController changes game state for slot scenes, so it runs once here and its result is
        // kept for ReconnectScene.
        controller = GetController();

        if (controller != null) {
            SessionData.Instance.IsLoggedIn = false;
            StartCoroutine(ShowProgressAndTryConnect());
        } else {
            LogUtil.D("Controller for loading after reconnection - not found");
            PopupManager.CloseAllPopups();
        }
    }

    private BaseController GetController()
    {
        BaseController controller = null;
        // Only these scene names yield a controller; any other scene returns null, and
        // RetryConnect then closes all popups without reconnecting.
        switch (SceneManager.GetActiveScene().name) {
            case "SplashScreen" :
                LogUtil.D("Reconnect SplashScreen");
                controller = GameObject.Find("UI Root (2D)").GetComponent<PrepareApplication>();
                break;
            case "GamehallDemo":
                LogUtil.D("Reconnect demo gamehall");
                controller = GameObject.Find("UI Root (2D)").GetComponent<GameHallControllerDemo>();
                break;
            case "Gamehall":
                LogUtil.D("Reconnect real gamehall");
                controller = GameObject.Find("UI Root (2D)").GetComponent<GameHallController>();
                break;
            case "Slotmenu":
            case "SlotmenuDemo":
                LogUtil.D("Reconnect Slotmenu");
                // Slot scenes find their controller through the tagged container rather than the
                // UI root used by the other scenes.
                controller = GameObject.FindGameObjectWithTag(SlotContainer).GetComponent<SlotController>();
                SetGameState(controller as SlotController);
                break;
        }
        return controller;
    }

    private void SetGameState(SlotController controller) {
        // Both flags are set here; IsError is cleared again only after a successful ping.
        GameState.CurrentGame.IsDone = true;
        GameState.CurrentGame.IsError = true;
        if (controller != null) {
            if (controller.slotState == SlotGameState.Risk)
            {
                controller.RiskGameEnded();
            }
            controller.BonusGameEnded();
            if (!SessionData.Instance.IsRequestSended) {
                // Sent only when IsRequestSended is false; DontRequireReceiver keeps the message
                // from raising an error when no component handles it.
                controller.BroadcastMessage("ReturnFreeSpinValueBeforeDisconnect", SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    private void ReconnectScene() {
        LogUtil.D("ReconnectScene Start");
        if (PhoneUtils.IsNetworkAvailable()) {
            ServerHelper.PingServer(available => {
                if (available) {
                    LogUtil.D("Server is available, let's start the fame - fuck YEAH");
                    GameState.CurrentGame.IsError = false;
                    LogUtil.D(this, "Restore game session");

                    if (controller != null) {
                        LogUtil.D(this, "Restore current scene controller");
                        // Init runs with IsLoggedIn already set to false by RetryConnect.
                        controller.Init();
                    }
                    
                    PopupManager.CloseAllPopups();

                } else {
                    LogUtil.D("Server banned or something unbelievable going on");
                    // A failed ping or missing network restores the popup content so the retry
                    // button can be pressed again.
                    HideFakeProgress();
                }
            });
        } else {
            LogUtil.D("Network unavailable");
            HideFakeProgress();
        }
    }
}
