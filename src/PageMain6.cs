/*
 * A scrollable tk2d page that shows a list of buttons, a sprite ad slot (CPA) and a native ad, and
 * opens a WebViewBehavior over itself when one of them is pressed. Each opener adds the web view
 * component if it is absent, sets margins from the screen positions of marker objects, loads a
 * URL, slides the view in from the right and swaps the header buttons. onMoveInDone then makes
 * this object the key receiver and saves the previous one in caller. Closing slides the view out
 * and clears the webview field, and onMoveOutDone destroys the component and restores the saved
 * receiver. onNaviteHeightCallback stacks CPA, native and tShare vertically and resizes the scroll
 * content to fit them.
 */
using UnityEngine;

public class PageMain6 : MonoBehaviour {

	public GameObject panelMain;

	public GameObject buttonBack;
	public GameObject buttonRole;
	public GameObject buttonClose;

	public GameObject pTop;
	public GameObject p2;
	public GameObject p3;

	public GameObject tUp;
	public GameObject tDown;
	public GameObject tShare;


	public GameObject[] buttons;
	public GameObject htmlBox;
	public Color colorPress;
	/// <summary>
	/// The key receiver that was active before the web view opened. It is saved in onMoveInDone and
	/// given back in onMoveOutDone.
	/// </summary>
	GameObject caller;

	public GameObject CPA;
	public GameObject native;

	/// <summary>
	/// Set by onQuitApp. While it is true, onDisableNative leaves the native ad settings untouched.
	/// </summary>
	public bool isQuit = false;

	public WebViewBehavior webview;

	/// <summary>
	/// Set true by onNewPage6. It routes the back key to panelMain and sizes htmlBox to the p2–p3
	/// band.
	/// </summary>
	bool isNewPage6 = false;

	float space = 0.15f;



	void Start () {
		onEnable();
	}
	
	void Update () {
	}

	/// <summary>
	/// The visible area is the local vertical distance from p2 down to p3; for example, p2 at y 3
	/// and p3 at y -4 gives 7. When another page is current, this page is also moved to local y
	/// -20.
	/// </summary>
	void UIAdjustment(GameObject newP3){
		p3 = newP3;
		float visibleLength;
		
		visibleLength = transform.InverseTransformPoint(p2.transform.position).y - transform.InverseTransformPoint(p3.transform.position).y;

		GetComponent<tk2dUIScrollableArea>().VisibleAreaLength = visibleLength;
		if(Exchange.PageNum != 6){
			gameObject.transform.localPosition = new Vector3(0f,-20f,0f);
		}
	}

	void setCurrentGO(){
		keyMonitor.getInstance().CurrentReceiver = gameObject;
	}

	/// <summary>
	/// When the Page6 flag is on and the view came from onNewPage6, panelMain handles back;
	/// otherwise the local onBack does.
	/// </summary>
	void onKeyCode(KeyCode kc) {
		if (kc == KeyCode.A || kc == KeyCode.Escape) {
			if(ADControl.getInstance().Page6 && isNewPage6){
				panelMain.SendMessage("onBack");
			}else{
				onBack();
			}
		}
	}

	/// <summary>
	/// Unlike onBack, this closes the view without stepping through the web history first.
	/// </summary>
	void onOldClose(){
		if(webview != null){
			LockScreen.getInstance().lockAll();
			webview.Move(0,Screen.width,0,0,(int)(Exchange.PageMoveTime*1000),gameObject.name,"onMoveOutDone");
			buttonRole.SetActive(true);
			buttonBack.SetActive(false);
			buttonClose.SetActive(false);
		}
		webview = null;
	}

	/// <summary>
	/// The web history is used first. The view slides out only once it cannot go back any further.
	/// </summary>
	void onBack(){
		if(webview != null){
			if(webview.isCanBack()){
				webview.goBack();
			}else{
				LockScreen.getInstance().lockAll();
				webview.Move(0,Screen.width,0,0,(int)(Exchange.PageMoveTime*1000),gameObject.name,"onMoveOutDone");
				buttonRole.SetActive(true);
				buttonBack.SetActive(false);
				buttonClose.SetActive(false);
				// Cleared only after Move is started, since the slide-out still needs the
				// reference; onMoveOutDone removes the component.
				webview = null;
			}
		}

	}
	
	/// <summary>
	/// Start calls this. Each button gets click, press and release handlers. The native ad starts
	/// with reporting and scrolling off, and its height changes are passed to
	/// onNaviteHeightCallback.
	/// </summary>
	void onEnable () {
		for (int i = 1;i <= buttons.Length;i ++) {
			buttons[i-1].GetComponent<tk2dUIItem>().OnClickUIItem += onButtonPress;
			buttons[i-1].GetComponent<tk2dUIItem>().OnUpUIItem += onButtonUp;
			buttons[i-1].GetComponent<tk2dUIItem>().OnDownUIItem += onButtonDown;
		}
		CPA.GetComponent<tk2dUIItem>().OnClickUIItem += onButtonPressCPA;

		native.GetComponent<NativeAd>().OnChangeHeight(delegate(float h) {
			onNaviteHeightCallback(h);
		});
		native.GetComponent<NativeAd>().setReport(false);
		native.GetComponent<NativeAd>().setScroll(false);
		native.GetComponent<NativeAd>().setID("cpa");
		native.GetComponent<NativeAd>().showNative();
	}

	void OnDisable(){
		onDisableNative();
	}

	void onButtonPressCPA(tk2dUIItem source){
		string channelName = UnityControl.GetUMengChannel();
		UnityControl.SendUMengClick("AD_CLICK",channelName);

		LockScreen.getInstance().lockAll();
		if(webview == null){
			webview = gameObject.AddComponent<WebViewBehavior>();
		}
		// Screen y counts up from the bottom while the margin counts down from the top; for
		// example, a 1920-pixel screen with pTop at y 1700 gives a top margin of 220.
		int top = Screen.height - (int)Camera.main.WorldToScreenPoint(pTop.transform.position).y;
		
		webview.SetMargins(0,top,0,0);
		webview.LoadURL("https://service.example/KLres/AD/ad-wts/");
		webview.SetVisibility(true);
		webview.Move(Screen.width,0,0,0,(int)(Exchange.PageMoveTime*1000),gameObject.name,"onMoveInDone");
		buttonRole.SetActive(false);
		buttonBack.SetActive(true);
		// The close button appears only if the ad control allows the web view to be closed.
		buttonClose.SetActive(ADControl.getInstance().WebviewCanClose);
	}

	void onButtonPress(tk2dUIItem source) {

		LockScreen.getInstance().lockAll();
		int top;
		if(webview == null){
			webview = gameObject.AddComponent<WebViewBehavior>();
		}
		top = Screen.height - (int)Camera.main.WorldToScreenPoint(pTop.transform.position).y;
		
		webview.SetMargins(0,top,0,0);
		// The button's GameObject name picks the folder under data/p6 whose main.html is loaded.
		webview.LoadURL("file://" + Application.persistentDataPath + "/data/p6/"+source.name+"/main.html");
		webview.SetVisibility(true);
		webview.Move(Screen.width,0,0,0,(int)(Exchange.PageMoveTime*1000),gameObject.name,"onMoveInDone");
		buttonRole.SetActive(false);
		buttonBack.SetActive(true);
	}
	void onButtonUp(tk2dUIItem source) {
		source.gameObject.GetComponent<tk2dSlicedSprite>().color = Color.white;
	}
	/// <summary>
	/// Tints the button while it is held; onButtonUp sets it back to white.
	/// </summary>
	void onButtonDown(tk2dUIItem source) {
		source.gameObject.GetComponent<tk2dSlicedSprite>().color = colorPress;

	}
	void onMoveInDone(string state){
		LockScreen.getInstance().unlockAll();
		htmlBox.SetActive(true);
		// The current receiver is saved before setCurrentGO replaces it, so onMoveOutDone can give
		// key input back.
		caller = keyMonitor.getInstance().CurrentReceiver;
		setCurrentGO();
		if(isNewPage6){
			// htmlBox is centred between p2 and p3, with a collider as tall as the gap between
			// them; for example, p2 at 3 and p3 at -2 gives centre 0.5 and height 5. When getXY's
			// x is not greater than its y, the height is divided by getOnly().
			float height = p2.transform.position.y - p3.transform.position.y;
			float y = (p2.transform.position.y + p3.transform.position.y)/2;
			htmlBox.transform.position = new Vector3(0,y,htmlBox.transform.position.z);
			if(UIadaptation.getXY().x <= UIadaptation.getXY().y){
				htmlBox.GetComponent<BoxCollider>().size = new Vector3(6.4f,height/UIadaptation.getOnly(),0.1f);
			}else{
				htmlBox.GetComponent<BoxCollider>().size = new Vector3(6.4f,height,0.1f);
			}
		}
	}
	void onMoveOutDone(string state){
		// The web view component is destroyed here, after the slide-out, because the close paths
		// only clear the reference.
		Destroy(GetComponent<WebViewBehavior>());
		// On the page-one exit, the flag is reset and panelMain gets onTopic2. The screen is not
		// unlocked here, unlike on the normal path, which re-enables the banner and unlocks.
		if(Exchange.isOutPage6ForPage1){
			Exchange.isOutPage6ForPage1 = false;
			htmlBox.SetActive(false);
			keyMonitor.getInstance().CurrentReceiver = caller;
			if(isNewPage6){
				htmlBox.transform.localPosition = new Vector3(0f,htmlBox.transform.localPosition.y,htmlBox.transform.localPosition.z);
			}
			panelMain.SendMessage("onTopic2");
		}else{
			ADControl.getInstance().BannerIsShow = true;
			LockScreen.getInstance().unlockAll();
			htmlBox.SetActive(false);
			keyMonitor.getInstance().CurrentReceiver = caller;
			if(isNewPage6){
				htmlBox.transform.localPosition = new Vector3(0f,htmlBox.transform.localPosition.y,htmlBox.transform.localPosition.z);
			}
		}
	}

	void onCheckCPA(){
		// The sprite is filled in only the first time it is available while the slot is empty. Its
		// height is texture pixels divided by 100; for example, 300 px is 3 units. CPA moves down
		// by half that, tShare by the full height plus a 0.12 gap, and the content grows by the
		// same amount.
		if(ADControl.getInstance().WtsState && ADControl.getInstance().WtsSprite != null && CPA.GetComponent<SpriteRenderer>().sprite == null){
			Sprite wts = ADControl.getInstance().WtsSprite;
			CPA.GetComponent<SpriteRenderer>().sprite = wts;
			CPA.transform.localPosition += new Vector3(0f,-wts.texture.height/100.0f/2.0f,0f);
			CPA.GetComponent<BoxCollider>().enabled = true;
			CPA.GetComponent<BoxCollider>().size = new Vector3(6.4f,wts.texture.height/100.0f,0f);
			tShare.transform.localPosition += new Vector3(0f,-wts.texture.height/100.0f - 0.12f,0f);
			GetComponent<tk2dUIScrollableArea>().ContentLength += (wts.texture.height/100.0f + 0.12f);
		}
		// This fires on every call while the slot holds a sprite, not only on the call that fills
		// it.
		if(CPA.GetComponent<SpriteRenderer>().sprite != null){
			//unity：有显示且没被关闭过的广告数量
			string channelName = UnityControl.GetUMengChannel();
			UnityControl.SendUMengClick("AD_SHOW",channelName);
		}
	}
	/// <summary>
	/// This turns native reporting and scrolling on and fills CPA without moving it. The positions
	/// are then set by onNaviteHeightCallback using the current native height.
	/// </summary>
	void onCheckNativeAndCPA(){
		native.GetComponent<NativeAd>().setReport(true);
		native.GetComponent<NativeAd>().setScroll(true);
		native.GetComponent<NativeAd>().showNative();
		if(ADControl.getInstance().WtsState && ADControl.getInstance().WtsSprite != null && CPA.GetComponent<SpriteRenderer>().sprite == null){
			Sprite wts = ADControl.getInstance().WtsSprite;
			CPA.GetComponent<SpriteRenderer>().sprite = wts;
			CPA.GetComponent<BoxCollider>().enabled = true;
			CPA.GetComponent<BoxCollider>().size = new Vector3(6.4f,wts.texture.height/100.0f,0f);
		}
		if(CPA.GetComponent<SpriteRenderer>().sprite != null){
			//unity：有显示且没被关闭过的广告数量
			string channelName = UnityControl.GetUMengChannel();
			UnityControl.SendUMengClick("AD_SHOW",channelName);
		}
		onNaviteHeightCallback(native.GetComponent<NativeAd>().Height());
	}

	void onQuitApp(){
		isQuit = true;
	}

	void onDisableNative(){
		if(!isQuit){
			native.GetComponent<NativeAd>().setReport(false);
			native.GetComponent<NativeAd>().setScroll(false);
		}
	}

	/// <summary>
	/// With no ads, tShare sits at -6.09 and the content is 6.13 long. Ads stack from -2.472, and
	/// each one adds its height plus a 0.12 gap. An h of exactly 0 means no native ad. For example,
	/// a 300 px sprite with h 2 puts CPA at -3.972 and native at -5.592, tShare at -11.33, and the
	/// content at 11.37.
	/// </summary>
	void onNaviteHeightCallback(float h){
		Debug.Log("onNaviteHeightCallback : " + h);
		if(CPA.GetComponent<SpriteRenderer>().sprite == null){
			if(h == 0){
				tShare.transform.localPosition = new Vector3(0f,-6.09f,0f);
				GetComponent<tk2dUIScrollableArea>().ContentLength = 6.13f;
			}else{
				native.transform.localPosition = new Vector3(0f,-2.472f,0f);
				tShare.transform.localPosition = new Vector3(0f,-6.09f-h-0.12f,0f);
				GetComponent<tk2dUIScrollableArea>().ContentLength = 6.13f+h+0.12f;
			}
		}else{
			if(h == 0){
				CPA.transform.localPosition = new Vector3(0f,-2.472f-CPA.GetComponent<SpriteRenderer>().sprite.texture.height/100.0f/2.0f,0f);
				tShare.transform.localPosition = new Vector3(0f,-6.09f-CPA.GetComponent<SpriteRenderer>().sprite.texture.height/100.0f - 0.12f,0f);
				GetComponent<tk2dUIScrollableArea>().ContentLength = 6.13f+CPA.GetComponent<SpriteRenderer>().sprite.texture.height/100.0f+0.12f;
			}else{
				CPA.transform.localPosition = new Vector3(0f,-2.472f-CPA.GetComponent<SpriteRenderer>().sprite.texture.height/100.0f/2.0f,0f);
				native.transform.localPosition = new Vector3(0f,CPA.transform.localPosition.y-CPA.GetComponent<SpriteRenderer>().sprite.texture.height/200.0f-0.12f,0f);
				tShare.transform.localPosition = new Vector3(0f,-6.09f-CPA.GetComponent<SpriteRenderer>().sprite.texture.height/100.0f-h-0.24f,0f);
				GetComponent<tk2dUIScrollableArea>().ContentLength = 6.13f+CPA.GetComponent<SpriteRenderer>().sprite.texture.height/100.0f+0.24f+h;
			}
		}
	}

	/// <summary>
	/// Repeats the length step of UIAdjustment, without changing p3 or the page position.
	/// </summary>
	public void RefleshLayout(){
		float visibleLength = transform.InverseTransformPoint(p2.transform.position).y - transform.InverseTransformPoint(p3.transform.position).y;
		GetComponent<tk2dUIScrollableArea>().VisibleAreaLength = visibleLength;
	}

	public void onNewPage6(string url){
		string channelName = UnityControl.GetUMengChannel();
		UnityControl.SendUMengClick("PAGE6_SHOW",channelName);
		isNewPage6 = true;
		LockScreen.getInstance().lockAll();
		int top;
		if(webview == null){
			webview = gameObject.AddComponent<WebViewBehavior>();
		}
		Vector3 posUp = Camera.main.WorldToScreenPoint(p2.transform.position);
		top = Screen.height - (int)posUp.y;

		Vector3 posDown = Camera.main.WorldToScreenPoint(p3.transform.position);
		// The bottom margin is p3's screen y used directly, since screen y already counts up from
		// the bottom edge.
		int bottom = (int)posDown.y;

		webview.SetMargins(0,top,0,bottom);
		webview.LoadURL(url);
		webview.SetVisibility(true);
		webview.Move(Screen.width,0,0,0,(int)(Exchange.PageMoveTime*1000),gameObject.name,"onMoveInDone");
		buttonRole.SetActive(false);
		buttonBack.SetActive(true);
		if(ADControl.getInstance().WebviewCanClose){
			buttonClose.SetActive(true);
		}
	}
	/// <summary>
	/// Closes the same way as onOldClose; it does nothing when no view is open.
	/// </summary>
	public void onNewPage6Out(){
		if(webview != null){
			LockScreen.getInstance().lockAll();
			webview.Move(0,Screen.width,0,0,(int)(Exchange.PageMoveTime*1000),gameObject.name,"onMoveOutDone");
			buttonRole.SetActive(true);
			buttonBack.SetActive(false);
			buttonClose.SetActive(false);
			webview = null;
		}
	}
	public void onPageBack(){
		if(webview != null){
			webview.goBack();
		}
	}

	/// <summary>
	/// Returns false when no web view is open.
	/// </summary>
	public bool isWebviewCanBack(){
		if(webview != null){
			return webview.isCanBack();
		}
		return false;
	}

}
