/*
 * Shows an info panel that slides in from the right, showing the app version, a website text and
 * an icon chosen by distribution channel. Tapping a row slides a native web view in over the panel
 * body. pageNum records whether the row list (1) or a web page (2) is showing, and back input
 * either closes the web page or slides the whole panel out to return to the caller. The screen
 * lock is taken before each slide and released in the tween or web view completion callback. On
 * open the panel becomes the key receiver and hands that role back to the previous receiver when
 * it closes.
 */
using UnityEngine;
using LorlaRa.SQLite;
using AssemblyCSharp;
using DG.Tweening;

public class PanelInfo : MonoBehaviour
{
    /// <summary>
    /// 1 while the row list is showing, 2 while a web page is open; onBack branches on it.
    /// </summary>
    private int pageNum = 1;//页数
    
    /// <summary>
    /// The key receiver that was active before this panel opened; onBack sends it onRight and
    /// restores it as receiver, so setCurrentGO must run first.
    /// </summary>
    private GameObject caller;
    public tk2dTextMesh version;
    public tk2dTextMesh website;
    public Color buttonDownColor;

    public WebViewBehavior webview;
    public GameObject title;
    public GameObject pTop;
    public GameObject htmlBox;
    public GameObject icon;

    void Start()
    {

        ADControl.getInstance().BannerIsShow = false;
        init();
    }

    void init()
    {
        // Released only in the slide-in tween's OnComplete below.
        LockScreen.getInstance().lockAll();

        setCurrentGO();

        UIAdjustment();

        // Starts 6.4 times the horizontal adaptation factor to the right, the same distance onBack
        // slides it out to, then tweens X back to 0.
        transform.localPosition = new Vector3(6.4f * UIadaptation.getXY().x, UIadaptation.getXY().y * 4.8f, -2f);
        transform.DOLocalMoveX(0, Exchange.PageMoveTime).OnComplete(
           delegate() {
               LockScreen.getInstance().unlockAll();
           });

        version.text = "V" + UnityControl.GetAppVersion();
        website.text = Exchange.Website;

        // The first two channel values get the same icon sprite; every other channel gets "144".
        if (UnityControl.GetUMengChannel().Equals("ali"))
        {
            icon.GetComponent<tk2dSprite>().SetSprite("144_ali");
        }
        else if (UnityControl.GetUMengChannel().Equals("vivo"))
        {
            icon.GetComponent<tk2dSprite>().SetSprite("144_ali");
        }
        else
        {
            icon.GetComponent<tk2dSprite>().SetSprite("144");
        }
    }

    //UI适配
    void UIAdjustment()
    {
        // Uniform scaling applies only when the X factor is not larger than the Y factor;
        // otherwise the scale is left unchanged.
        if (UIadaptation.getXY().x <= UIadaptation.getXY().y) {
            gameObject.transform.localScale = new UnityEngine.Vector3(UIadaptation.getOnly(), UIadaptation.getOnly(), 1);

        } else {
        }
         
    }

    void setCurrentGO()
    {
        // The old receiver must be read before it is overwritten, or caller would point at this
        // panel itself.
        caller = keyMonitor.getInstance().CurrentReceiver;
        keyMonitor.getInstance().CurrentReceiver = gameObject;
    }

    void onKeyCode(KeyCode kc)
    {
        // A and Escape are both treated as back.
        if (kc == KeyCode.A || kc == KeyCode.Escape)
        {
            onBack();
        }
    }

    void onBack()
    {
        LockScreen.getInstance().lockAll();
        // On the list page, back closes the panel: the caller is told first, and the receiver is
        // restored and the panel destroyed only after the slide-out tween ends.
        if (pageNum == 1)
        {
            caller.SendMessage("onRight");

            transform.DOLocalMoveX(6.4f * UIadaptation.getXY().x, Exchange.PageMoveTime).OnComplete(
            delegate() {
                keyMonitor.getInstance().CurrentReceiver = caller;
                LockScreen.getInstance().unlockAll();
                Destroy(gameObject);
            });
        }
        else {
            if (null != webview)
            {
                // Slides the view from x 0 to Screen.width; the duration is converted to
                // milliseconds, and onMoveOutDone is called back by this GameObject's name to
                // release the lock.
                webview.Move(0, Screen.width, 0, 0, (int)(Exchange.PageMoveTime * 1000f), gameObject.name, "onMoveOutDone");
            }
            title.GetComponent<tk2dSprite>().SetSprite("info_title");
            pageNum = 1;
            // The reference is cleared here; onMoveOutDone removes the component, so the next link
            // adds a new WebViewBehavior.
            webview = null;
            htmlBox.SetActive(false);
        }
    }

    void onButtonDown(tk2dUIItem uiitem)
    {
        // Press tint; onButtonUp resets it to white.
        uiitem.GetComponent<tk2dSlicedSprite>().color = buttonDownColor;
    }

    void onButtonUp(tk2dUIItem uiitem)
    {
        uiitem.GetComponent<tk2dSlicedSprite>().color = Color.white;
    }

    /// <summary>
    /// Every row branch follows the same steps: reuse or add the web view, set its top margin, load
    /// a page, show it, slide it in, switch the title and set pageNum to 2.
    /// </summary>
    void onButtonClick(tk2dUIItem uiitem)
    {
        uiitem.GetComponent<tk2dSlicedSprite>().color = buttonDownColor;

        if (uiitem.gameObject.name.Equals("line1"))
        {
            LockScreen.getInstance().lockAll();
            if (null == webview) {
                webview = gameObject.AddComponent<WebViewBehavior>();
            }
            // Screen points count Y from the bottom, while the margin counts from the top: a pTop
            // at y 1500 on a 1920-pixel-high screen gives a top margin of 420, so the page starts
            // below the title area.
            Vector3 v = Camera.main.WorldToScreenPoint(pTop.transform.position);
            int top = Screen.height - (int)v.y;
            webview.SetMargins(0, top, 0, 0);
            webview.LoadURL("https://pages.example/0-private/KLJK/");
            webview.SetVisibility(true);
            // Slides in from x Screen.width to 0; a PageMoveTime of 0.3 seconds becomes 300 ms.
            webview.Move(Screen.width, 0, 0, 0, (int)(Exchange.PageMoveTime * 1000f), gameObject.name, "onMoveInDone");

            title.GetComponent<tk2dSprite>().SetSprite("info_title2");
            pageNum = 2;
            htmlBox.SetActive(true);
        }
        else if (uiitem.gameObject.name.Equals("line2"))
        {
            LockScreen.getInstance().lockAll();
            if (null == webview)
            {
                webview = gameObject.AddComponent<WebViewBehavior>();
            }
            Vector3 v = Camera.main.WorldToScreenPoint(pTop.transform.position);
            int top = Screen.height - (int)v.y;
            webview.SetMargins(0, top, 0, 0);
            webview.LoadURL("https://pages.example/0-service/");
            webview.SetVisibility(true);
            webview.Move(Screen.width, 0, 0, 0, (int)(Exchange.PageMoveTime * 1000f), gameObject.name, "onMoveInDone");

            title.GetComponent<tk2dSprite>().SetSprite("info_title2");
            pageNum = 2;
            htmlBox.SetActive(true);
        }
        else if (uiitem.gameObject.name.Equals("line2-1"))
        {
            LockScreen.getInstance().lockAll();
            if (null == webview)
            {
                webview = gameObject.AddComponent<WebViewBehavior>();
            }
            Vector3 v = Camera.main.WorldToScreenPoint(pTop.transform.position);
            int top = Screen.height - (int)v.y;
            webview.SetMargins(0, top, 0, 0);
            webview.LoadURL("https://pages.example/0-PrivateSetting/KLJK/");
            webview.SetVisibility(true);
            webview.Move(Screen.width, 0, 0, 0, (int)(Exchange.PageMoveTime * 1000f), gameObject.name, "onMoveInDone");

            title.GetComponent<tk2dSprite>().SetSprite("info_title2");
            pageNum = 2;
            htmlBox.SetActive(true);
        }
        else if (uiitem.gameObject.name.Equals("line3"))
        {
            LockScreen.getInstance().lockAll();
            if (null == webview)
            {
                webview = gameObject.AddComponent<WebViewBehavior>();
            }
            Vector3 v = Camera.main.WorldToScreenPoint(pTop.transform.position);
            int top = Screen.height - (int)v.y;
            webview.SetMargins(0, top, 0, 0);
            webview.LoadURL("https://pages.example/0-private/KLJK/");
            webview.SetVisibility(true);
            webview.Move(Screen.width, 0, 0, 0, (int)(Exchange.PageMoveTime * 1000f), gameObject.name, "onMoveInDone");

            title.GetComponent<tk2dSprite>().SetSprite("info_title2");
            pageNum = 2;
            htmlBox.SetActive(true);
        }
        else if (uiitem.gameObject.name.Equals("line4"))
        {
            LockScreen.getInstance().lockAll();
            if (null == webview)
            {
                webview = gameObject.AddComponent<WebViewBehavior>();
            }
            Vector3 v = Camera.main.WorldToScreenPoint(pTop.transform.position);
            int top = Screen.height - (int)v.y;
            webview.SetMargins(0, top, 0, 0);
            webview.LoadURL("https://pages.example/0-service/");
            webview.SetVisibility(true);
            webview.Move(Screen.width, 0, 0, 0, (int)(Exchange.PageMoveTime * 1000f), gameObject.name, "onMoveInDone");

            title.GetComponent<tk2dSprite>().SetSprite("info_title2");
            pageNum = 2;
            htmlBox.SetActive(true);
        }
    }

    void onMoveInDone(string state)
    {
        // Releases the lock taken when the row was clicked.
        LockScreen.getInstance().unlockAll();

    }

    void onMoveOutDone(string state)
    {
        // Removing the component here is what lets the next click add a fresh WebViewBehavior.
        Destroy(GetComponent<WebViewBehavior>());
        LockScreen.getInstance().unlockAll();
    }
}
