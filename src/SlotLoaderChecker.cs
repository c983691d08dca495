/*
 * Loads the selected slot scene additively, using an asset bundle from the phone's documents
 * folder unless it is the default slot. Awake clears the loaded flag and shows the iOS container
 * with its progress bar when a LoaderContainer exists. It then starts LoadSlot, which advances the
 * bar until loading completes and then destroys this loader. If no bundle is available, it shows a
 * toast and returns to Gamehall.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnitySlot;

public class SlotLoaderChecker : BaseController
{
    public GameObject SlotPlaceHolder;
    public GameObject iOS;
    private GameObject currentContainer;
    private LoadingProgressBar progressBar;

    // Use this for initialization
    void Awake ()
    {
        // Set back to true only after the slot scene finishes loading in LoadSlot.
        session.IsSlotMenuLoaded = false;
        GameObject loaderContainer = GameObject.Find("LoaderContainer");
        if (loaderContainer != null)
        {
            currentContainer = this.iOS;
            currentContainer.SetActive(true);
            progressBar = currentContainer.transform.Find("Progress Bar").GetComponent<LoadingProgressBar>();
            // The bar continues from the stored splash progress, or from 0 if none is stored.
            progressBar.StartProgressPosition = GamePrefs.GetFloat("SplashProgressValue", 0);
        }
        StartCoroutine(LoadSlot());
    }

    IEnumerator LoadSlot()
    {
        session.UnloadBundle();
        string openingSlot = GamePrefs.GetString("selectedSlot");
        LogUtil.D(this, string.Format("Begin slot [{0}] loading...", openingSlot));
        // Try to load scene bundle.
        string defaultSlot = session.IsOfflineMode
            ? session.SlotVariables.OfflineSlotId
            : session.IsRealMode ? "fruit" : session.SlotVariables.OfflineSlotId;

        // The default slot is OfflineSlotId, except in online real mode, where it is fruit. Only
        // non-default slots need a bundle file.
        if (openingSlot != defaultSlot)
        {
            string bundlePath = PhoneUtils.GetPhoneDocumentsPath() + "/" + openingSlot + ".bundle";
            var www = new WWW("file://" + bundlePath);
            yield return www;
            AssetBundle bundle = www.assetBundle;
            // If Dispose throws, the bundle file is deleted and the bundle is treated as not
            // loaded.
            try
            {
                www.Dispose();
            }
            catch
            {
                File.Delete(bundlePath);
                bundle = null;
            }
            if (bundle != null)
            {
                session.Bundle = bundle;
            }
        }
        
        // Proceeds when a bundle is set or the slot needs none; otherwise it takes the error path.
        if (session.Bundle != null || openingSlot == defaultSlot)
        {
            var async = SceneManager.LoadSceneAsync(openingSlot, LoadSceneMode.Additive);
            if (async != null)
            {
                session.ClearTempBalance();
                while(true)
                {
                    // Without a bar, the loop ends as soon as the load is done. With a bar, the
                    // loop also waits for the bar to reach 0.99.
                    if (async.isDone && (progressBar == null || progressBar.SceneLoadProgress >= .99f))
                    {
                        if (progressBar != null) progressBar.SceneLoadProgress = 1f;

                        session.IsSlotMenuLoaded = true;
                        LogUtil.D(this, "Loading slot scene...ok");
                        Resources.UnloadUnusedAssets();
                        // Waits for the end of the frame before destroying this loader.
                        yield return new WaitForEndOfFrame();
                        NGUITools.Destroy(gameObject);
                        break;
                    }
                    else if (progressBar != null && progressBar.SceneLoadProgress != .99f)
                    {
                        // The bar creeps up by 0.01 per pass, so from 0.5 it takes about 49 passes
                        // to reach 0.99.
                        progressBar.SceneLoadProgress += .01f;
                    }
                    // Each pass waits 0.035 s while loading, then 0 s once loading is done.
                    yield return new WaitForSeconds(async.isDone ? 0f : .035f);
                }
            }
        }
        else
        {
            PhoneUtils.ShowToast("При открытии автомата произошла ошибка", false);
            // The menu loader is removed before returning to Gamehall, and then this loader
            // removes itself.
            GameObject menuLoader = GameObject.Find("SlotMenuLoader");
            if (menuLoader != null)
                NGUITools.Destroy(menuLoader);
            // If we are here and bundle are not loaded, then error on loading...
            session.LoadScene("Gamehall");
            NGUITools.Destroy(gameObject);
        }
    }
}
