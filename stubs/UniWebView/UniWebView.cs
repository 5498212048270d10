// Stand-in for UniWebView: a web view that records the page loaded and whether it is shown; shows nothing.
using UnityEngine;

public enum UniWebViewTransitionEdge
{
    None
}

public class UniWebView : MonoBehaviour
{
    public RectTransform ReferenceRectTransform;
    public string Url { get; private set; }
    public bool Shown { get; private set; }

    public void Load(string url, bool skipEncoding = false)
    {
        Url = url;
    }

    public bool Show(bool fade, UniWebViewTransitionEdge edge, float duration)
    {
        Shown = true;
        return true;
    }
}
