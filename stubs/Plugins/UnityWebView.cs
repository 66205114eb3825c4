// Stand-in of the in-app web view plugin: a device view that is not rebuilt. It holds its margins,
// the page asked for and whether it is shown, and logs the request; it loads and shows nothing.
using UnityEngine;

public class UnityWebView
{
    static UnityWebView _instance;
    public static UnityWebView instance { get { return _instance ?? (_instance = new UnityWebView()); } }

    public int left, top, right, bottom;
    public string url;
    public bool active;

    public void Init(int left, int top, int right, int bottom)
    {
        this.left = left;
        this.top = top;
        this.right = right;
        this.bottom = bottom;
    }

    public void Request(string url)
    {
        this.url = url;
        active = true;
        Debug.Log("UnityWebView.Request: " + url);
    }

    public void SetActive(bool active) { this.active = active; }
}
