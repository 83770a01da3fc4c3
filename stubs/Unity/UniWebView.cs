// Stands in for UniWebView, the outside native web view a window lays over its content. Nothing is
// drawn: the view keeps the page it was given and whether it is shown, and reports the page's load.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UniWebView : MonoBehaviour
{
    public delegate void MessageReceivedDelegate(UniWebView webView, UniWebViewMessage message);
    public delegate void PageStartedDelegate(UniWebView webView, string url);
    public delegate void PageFinishedDelegate(UniWebView webView, int statusCode, string url);

    public event MessageReceivedDelegate OnMessageReceived;
    public event PageStartedDelegate OnPageStarted;
    public event PageFinishedDelegate OnPageFinished;

    /// <summary>The HTML of the page last loaded, and the base URL it was given with.</summary>
    public string Html { get; private set; }
    public string BaseUrl { get; private set; }
    public bool IsShown { get; private set; }
    public bool ZoomEnabled { get; private set; } = true;
    public UniWebViewEmbeddedToolbar EmbeddedToolbar { get; } = new UniWebViewEmbeddedToolbar();

    public void SetZoomEnabled(bool enabled) => ZoomEnabled = enabled;
    public void UpdateFrame() { }
    public bool Show() => IsShown = true;
    public bool Hide() { IsShown = false; return true; }

    public void LoadHTMLString(string htmlString, string baseUrl)
    {
        Html = htmlString;
        BaseUrl = baseUrl;
        var url = baseUrl ?? "about:blank";
        OnPageStarted?.Invoke(this, url);
        OnPageFinished?.Invoke(this, 200, url);
    }
}

public class UniWebViewEmbeddedToolbar
{
    public bool IsShown { get; private set; }
    public void Show() => IsShown = true;
    public void Hide() => IsShown = false;
}

/// <summary>A message the page sent by navigating to scheme://path?key=value.</summary>
public struct UniWebViewMessage
{
    public string RawMessage { get; }
    public string Scheme { get; }
    public string Path { get; }
    public Dictionary<string, string> Args { get; }
}
