// Does Unity's part for the two scripts (the scene as the editor would wire it, frames,
// taps, keys) through a short session, and prints what the scripts did after each step.
using System.IO;
using UnityEngine;

/// <summary>
/// Its Scene, Page6, Info, Wait, Tap and Key are reused by Page6Test and PanelInfoTest, so a change
/// to a position or a name here changes what those tests measure.
/// </summary>
public static class Example {

	/// <summary>
	/// The object that gets the back key when no panel holds it. Scene makes it the receiver, and
	/// the tests expect it to be the receiver again after a page or panel has slid out.
	/// </summary>
	public static GameObject panelMain;

	public static void Main(string[] args){
		// The channel, then the version, come from the arguments, or else "official" and "1.0".
		// PanelInfoTest expects the icon "144" for official and "144_ali" for ali or vivo.
		Scene(args.Length > 0 ? args[0] : "official", args.Length > 1 ? args[1] : "1.0");
		PageMain6 page = Page6();
		// The first frame runs Start on the new page, and the rest let any opening slide finish
		// before the first snapshot.
		Wait();
		Show(page, "Page 6 starts");
		Tap(page.buttons[0]);
		Show(page, "Tap topic1");
		Key(KeyCode.Escape);
		Show(page, "Back");
		Tap(page.buttons[1]);
		// Opens a second page in the same web view, history[0] with "main" turned into "link".
		// History then holds two entries, so the first Escape after it goes back a page instead of
		// closing the view.
		page.webview.LoadURL(page.webview.history[0].Replace("main", "link"));
		Show(page, "Tap topic2 and follow a link");
		Key(KeyCode.Escape);
		Show(page, "Back");
		Key(KeyCode.Escape);
		Show(page, "Back");

		// A 640 x 200 sprite is a banner 2 units high, and the native ad answers with height 1
		// when shown. Page6Test expects this to move the CPA down 1, the native ad down 2.12 and
		// the share bar down 3.24, with one AD_SHOW event.
		ADControl.getInstance().WtsState = true;
		ADControl.getInstance().WtsSprite = new Sprite { texture = new Texture2D(640, 200) };
		page.native.GetComponent<NativeAd>().height = 1;
		page.gameObject.SendMessage("onCheckNativeAndCPA");
		Show(page, "The ads arrive");
		Tap(page.CPA);
		Show(page, "Tap the banner");
		Key(KeyCode.Escape);
		Show(page, "Back");

		PanelInfo info = Info();
		Wait();
		Show(info, "Open the info panel");
		Tap(GameObject.Find("line2"));
		Show(info, "Tap line2");
		Key(KeyCode.Escape);
		Show(info, "Back");
		Key(KeyCode.Escape);
		Show(info, "Back");
	}

	// A 720 x 1280 screen, 100 px a unit, the key monitor, and panelMain holding the keys.
	public static void Scene(string channel, string version){
		// Clear empties only the scene list. The ADControl and LockScreen singletons and the
		// Exchange and UnityControl statics outlive it, so they are reset here for each run and
		// each test.
		Host.Clear();
		Screen.width = 720;
		Screen.height = 1280;
		Camera.main = new GameObject("Main Camera").AddComponent<Camera>();
		// A height of 1280 over twice 6.4 gives 100 px a unit, and with the camera at the origin,
		// y 0 is the middle of the screen.
		Camera.main.orthographicSize = 6.4f;
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "persistent");
		UnityControl.channel = channel;
		UnityControl.version = version;
		UnityControl.events.Clear();
		LockScreen.getInstance().unlockAll();
		ADControl ad = ADControl.getInstance();
		ad.Page6 = ad.WebviewCanClose = ad.WtsState = false;
		ad.WtsSprite = null;
		Exchange.PageNum = 6;
		Exchange.isOutPage6ForPage1 = false;
		// AddComponent runs Awake at once, which makes this the instance that getInstance returns
		// below.
		new GameObject("keyMonitor").AddComponent<keyMonitor>();
		panelMain = new GameObject("panelMain");
		keyMonitor.getInstance().CurrentReceiver = panelMain;
	}

	public static PageMain6 Page6(){
		PageMain6 p = Add("page6", 0).AddComponent<PageMain6>();
		p.gameObject.AddComponent<tk2dUIScrollableArea>();
		p.panelMain = panelMain;
		p.buttons = new GameObject[] { Button("topic1", 2.8f), Button("topic2", 1.6f) };
		p.CPA = Button("CPA", -2.472f);
		p.CPA.AddComponent<SpriteRenderer>();
		p.CPA.AddComponent<BoxCollider>().enabled = false;
		p.native = Add("native", -2.472f);
		p.native.AddComponent<NativeAd>();
		p.pTop = Add("pTop", 4.3f);
		p.p2 = Add("p2", 3.6f);
		p.p3 = Add("p3", -4.2f);
		p.tShare = Add("tShare", -6.09f);
		p.htmlBox = Add("htmlBox", 0);
		p.htmlBox.AddComponent<BoxCollider>();
		p.htmlBox.SetActive(false);
		p.buttonBack = Add("buttonBack", 4.6f);
		p.buttonBack.SetActive(false);
		p.buttonRole = Add("buttonRole", 4.6f);
		p.buttonClose = Add("buttonClose", 4.6f);
		p.buttonClose.SetActive(false);
		p.colorPress = new Color(0.8f, 0.8f, 0.8f, 1);
		return p;
	}

	public static PanelInfo Info(){
		PanelInfo p = Add("PanelInfo", 0).AddComponent<PanelInfo>();
		p.version = Add("version", -3).AddComponent<tk2dTextMesh>();
		p.website = Add("website", -3.5f).AddComponent<tk2dTextMesh>();
		p.title = Add("title", 4.6f);
		p.title.AddComponent<tk2dSprite>().SetSprite("info_title");
		p.icon = Add("icon", 3.4f);
		p.icon.AddComponent<tk2dSprite>();
		p.pTop = Add("pTop", 4.3f);
		p.htmlBox = Add("htmlBox", 0);
		p.htmlBox.SetActive(false);
		p.buttonDownColor = new Color(0.8f, 0.8f, 0.8f, 1);
		string[] lines = { "line1", "line2", "line2-1", "line3", "line4" };
		for(int i = 0; i < lines.Length; i++){
			// Rows sit 0.9 units apart, from y 2 down to -1.6. Each sends its down, up and click
			// messages to the panel, with the item as the value.
			tk2dUIItem item = Button(lines[i], 2 - i * 0.9f).GetComponent<tk2dUIItem>();
			item.target = p.gameObject;
			item.downMessage = "onButtonDown";
			item.upMessage = "onButtonUp";
			item.clickMessage = "onButtonClick";
		}
		return p;
	}

	static GameObject Add(string name, float y){
		GameObject g = new GameObject(name);
		g.transform.position = new Vector3(0, y, 0);
		return g;
	}

	static GameObject Button(string name, float y){
		GameObject g = Add(name, y);
		g.AddComponent<tk2dSlicedSprite>().color = Color.white;
		g.AddComponent<tk2dUIItem>();
		return g;
	}

	// Frames until a slide of Exchange.PageMoveTime has ended.
	public static void Wait(){
		for(int i = 0; i < 20; i++){
			Host.Frame(0.02f);
		}
	}

	public static void Tap(GameObject item){
		item.GetComponent<tk2dUIItem>().Tap();
		Wait();
	}

	public static void Key(KeyCode key){
		Host.Press(key);
		Wait();
	}

	static void Show(PageMain6 p, string step){
		Step(step, p.webview);
		Debug.Log("buttonBack " + p.buttonBack.activeSelf + ", buttonRole " + p.buttonRole.activeSelf + ", buttonClose " + p.buttonClose.activeSelf + ", htmlBox " + p.htmlBox.activeSelf);
		Debug.Log("CPA y " + p.CPA.transform.position.y + ", native y " + p.native.transform.position.y + ", tShare y " + p.tShare.transform.position.y + ", ContentLength " + p.GetComponent<tk2dUIScrollableArea>().ContentLength);
	}

	static void Show(PanelInfo p, string step){
		Step(step, p.webview);
		Debug.Log("title " + p.title.GetComponent<tk2dSprite>().spriteName + ", icon " + p.icon.GetComponent<tk2dSprite>().spriteName + ", " + p.version.text + ", " + p.website.text + ", htmlBox " + p.htmlBox.activeSelf);
		Debug.Log("panel x " + p.transform.localPosition.x + ", scale " + p.transform.localScale.x + (GameObject.Find(p.name) == null ? ", gone" : ""));
	}

	static void Step(string step, WebViewBehavior w){
		Debug.Log("-- " + step);
		Debug.Log(w == null ? "web view: none" : "web view: " + w.history[w.history.Count - 1] + ", margins " + string.Join(" ", w.margins) + ", visible " + w.visible + ", x " + w.x);
		Debug.Log("keys to " + keyMonitor.getInstance().CurrentReceiver.name + ", locked " + LockScreen.getInstance().isLock + ", events " + string.Join(" ", UnityControl.events));
	}
}
