/*
 * Shows a URL in a web view created on a new WebViewObject GameObject and tracks it through
 * SessionData.IsWebViewOpened, which the hall controllers' Escape handling reads. The response and
 * error handlers restore screen orientation, invoke callback or failedCallback, and destroy the
 * view; errors also show a dialog or toast chosen from the failing URL.
 */
using System;
using Core.Server;
using Core.Server.http;
using UnitySlot;
using UnityEngine;

public class OpenUrlController : MonoBehaviour {
	
	private WebViewObject _webViewObject;
	private GameObject _webView;
    public string url;
    public Action<string> callback;
    public Action failedCallback;

	public void OpenUrl()
	{
        OpenWebView(url);
	}

    private void OpenWebView(string url)
    { 
		// Tearing down any previous view first keeps at most one web view in the fields.
		DestroyWebView();
        LogUtil.D("Create webView...");
        _webView = new GameObject("WebViewObject");
        _webViewObject = _webView.AddComponent<WebViewObject>();
        // Any message from the view hides and destroys it.
        _webViewObject.Init(name, response => {
            _webViewObject.SetVisibility(false);
            DestroyWebView();
        });
        
        LogUtil.D(string.Format("Loaded url: [{0}]", url));
        _webViewObject.LoadURL(url);
        SessionData.Instance.IsWebViewOpened = true;
        _webViewObject.SetVisibility(true);
    }

    private void Cb(string response, short type) {
    }

    private void onWPBackPressed() {
        PhoneUtils.ChangeOrientation(true);
		DestroyWebView();
	}

    private void onReceivedResponse(string response) {
        LogUtil.D(this, string.Format("onReceivedResponse: [{0}]", response));
        PhoneUtils.ChangeOrientation(true);

        // Sets LandscapeLeft when not already in it, then hands control back to auto-rotation.
        if (Screen.orientation != ScreenOrientation.LandscapeLeft) {
            Screen.orientation = ScreenOrientation.LandscapeLeft;
        }
        Screen.orientation = ScreenOrientation.AutoRotation;

        if (callback != null) {
            callback(response);
        }
        DestroyWebView();
    }

    private void onPageLoaded(string response)
    {
        LogUtil.D(this, string.Format("onPageLoaded: [{0}]", response));
        Screen.orientation = ScreenOrientation.Portrait;
    }

    private void onReceivedError(string failingUrl)
    {
        LogUtil.D(this, string.Format("onReceivedError - Failing URL: [{0}]", failingUrl));
        PhoneUtils.ChangeOrientation(true);

        if (Screen.orientation != ScreenOrientation.LandscapeLeft)
        {
            Screen.orientation = ScreenOrientation.LandscapeLeft;
        }
        Screen.orientation = ScreenOrientation.AutoRotation;

        if (failedCallback != null)
        {
            failedCallback();
        }
        DestroyWebView();
        // Failing URLs containing these payment substrings get the card payment dialog; any other
        // URL gets a generic server error toast.
        if (failingUrl.Contains("ecommpay") || failingUrl.Contains("yamoney.ru") ||
            failingUrl.Contains("cashier/pay/fail"))
        {
            NativeDialogs.Instance.ShowMessageBox(Constants.TitleError,
                Constants.CardPaymentSystemAccessError,
                new[] { Constants.DialogOkayButton }, false, s => { });
        }
        else
        {
            PhoneUtils.ShowToast(Constants.ServerError, true);
        }
    }

	private void DestroyWebView()
	{
		// Destroying the GameObject also removes its WebViewObject component; the open flag is
		// cleared even when no view existed.
		if (_webViewObject != null) DestroyImmediate(_webView);
        SessionData.Instance.IsWebViewOpened = false;
	}
}
