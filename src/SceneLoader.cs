/*
 * Loads the session's next scene asynchronously behind a progress bar. Awake uses the iOS object
 * as the container and takes its progress bar; Start unloads the session bundle and runs Load,
 * which holds activation, fills the bar by 0.01 per frame, then activates the scene once async
 * progress reaches 0.9 and destroys this loader.
 */
using UnityEngine;
using System;
using System.Collections;
using Core.Server;

public class SceneLoader : MonoBehaviour {

  public GameObject iOS;
  public GameObject android;

  private GameObject currentContainer;
  private LoadingProgressBar progressBar;
  private SessionData session = SessionData.Instance;

  void Awake() {
    iOS.SetActive(false);
    currentContainer = iOS;
    currentContainer.SetActive(true);
    progressBar = currentContainer.transform.Find("Progress Bar").GetComponent<LoadingProgressBar>();
  }

  void Start() {
    SessionData.Instance.UnloadBundle();
    StartCoroutine(Load());
  }

  IEnumerator Load() {
    LogUtil.D(this, string.Format("Loading scene [{0}]...", session.NextScene));
    Resources.UnloadUnusedAssets();                           // clean all temporary data before load new scene
    AsyncOperation ao = session.LoadScene(null);

    if (ao != null) {
      // With activation held, Unity's progress stops at 0.9, so the check below uses 0.9 rather
      // than 1.
      ao.allowSceneActivation = false;                            // disable scene activation
    }
    LogUtil.D(this, "Filling progress bar...");
    // Runs even when ao is null; from 0 it takes roughly 99 frames.
    while (progressBar.SceneLoadProgress <= 0.98f) {                   // show loading progress
      progressBar.SceneLoadProgress += 0.01f;
      yield return new WaitForEndOfFrame();
    }
    LogUtil.D(this, "Filling progress bar...ok");
    if (ao != null) {
      while (!ao.isDone) {                                      // check if scene loaded
        if (ao.progress >= 0.9f) {
          progressBar.SceneLoadProgress = 1f;
          LogUtil.D(this, string.Format("Loading scene [{0}]...ok", session.NextScene));
          ao.allowSceneActivation = true;               // activate new scene
          NGUITools.Destroy(gameObject);              // self destroy

          Resources.UnloadUnusedAssets();
          GC.Collect();
        }
        yield return 0;
      }
    }
  }
}
