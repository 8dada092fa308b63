/*
 * Checks PageMain6 in Example's scene: topics open in a web view below pTop, and Escape goes back
 * through history and then slides the view out. A banner and a native ad push the layout down, and
 * a new page 6 fits between p2 and p3. xUnit makes a new instance for each test, so the
 * constructor gives each test a fresh scene and page, and it captures console output to check
 * missing-receiver messages.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class Page6Test {

	PageMain6 page;
	StringWriter log = new StringWriter();

	public Page6Test(){
		Console.SetOut(log);
		Example.Scene("ali", "1.0");
		page = Example.Page6();
	}

	float Content { get { return page.GetComponent<tk2dUIScrollableArea>().ContentLength; } }
	NativeAd Native { get { return page.native.GetComponent<NativeAd>(); } }
	GameObject Receiver { get { return keyMonitor.getInstance().CurrentReceiver; } }
	bool Locked { get { return LockScreen.getInstance().isLock; } }

	// Top of the screen down to g, at 100 px a unit from the centre of the screen.
	static int Top(GameObject g){
		// Pixels from the top of the screen down to g, cut to whole pixels. For example, pTop at
		// 4.3 gives 1280 - (640 + 430) = 210.
		return Screen.height - (int)(Screen.height / 2 + g.transform.position.y * 100);
	}

	// The rest of the app hands over a 200 px banner.
	static void Banner(){
		ADControl.getInstance().WtsState = true;
		ADControl.getInstance().WtsSprite = new Sprite { texture = new Texture2D(640, 200) };
	}

	void OpenTopic(){
		Example.Wait();
		Example.Tap(page.buttons[0]);
	}

	[Fact]
	public void StartShowsTheNativeAdAndHandlesATopicOnce(){
		OpenTopic();
		// With no ads yet, the test expects the native ad id "cpa", reporting and scrolling off,
		// and ContentLength 6.13.
		Assert.Equal("cpa", Native.id);
		Assert.False(Native.report || Native.scroll);
		Assert.Equal(6.13f, Content);
		Assert.Single(page.webview.history);
	}

	[Fact]
	public void TopicOpensItsPageInTheWebView(){
		Color pressed = Color.white;
		tk2dUIItem item = page.buttons[1].GetComponent<tk2dUIItem>();
		item.OnUpUIItem += delegate(tk2dUIItem source) { pressed = source.GetComponent<tk2dSlicedSprite>().color; };
		Example.Wait();
		item.Tap();
		Assert.Equal(page.colorPress, pressed);
		Assert.Equal(Color.white, item.GetComponent<tk2dSlicedSprite>().color);
		Assert.Equal("file://" + Application.persistentDataPath + "/data/p6/topic2/main.html", page.webview.history[0]);
		// Left, top, right, bottom: the view starts at pTop's distance from the top and runs to
		// the screen's edges.
		Assert.Equal(new[] { 0, Top(page.pTop), 0, 0 }, page.webview.margins);
		Assert.True(page.webview.visible && page.buttonBack.activeSelf);
		Assert.False(page.buttonRole.activeSelf);
		// One 0.1 s frame in, the slide is under way: input is locked and htmlBox stays hidden
		// until the slide ends.
		Host.Frame(0.1f);
		Assert.True(Locked);
		Assert.False(page.htmlBox.activeSelf);
		Example.Wait();
		Assert.False(Locked);
		Assert.True(page.htmlBox.activeSelf);
		Assert.Same(page.gameObject, Receiver);
	}

	[Fact]
	public void BannerOpensTheAdPage(){
		Example.Wait();
		ADControl.getInstance().WebviewCanClose = true;
		Example.Tap(page.CPA);
		Assert.Equal("AD_CLICK ali", UnityControl.events[0]);
		Assert.Equal("https://service.example/KLres/AD/ad-wts/", page.webview.history[0]);
		Assert.True(page.buttonClose.activeSelf);
		Example.Key(KeyCode.Escape);
		ADControl.getInstance().WebviewCanClose = false;
		Example.Tap(page.CPA);
		Assert.False(page.buttonClose.activeSelf);
	}

	[Fact]
	public void BackKeyGoesBackThenSlidesOut(){
		OpenTopic();
		WebViewBehavior web = page.webview;
		web.LoadURL("file:///link.html");
		ADControl.getInstance().BannerIsShow = false;
		// With two pages, the first Escape only goes back: the view is the same, one entry is
		// left, and there is no slide (x stays 0).
		Example.Key(KeyCode.Escape);
		Assert.Same(web, page.webview);
		Assert.Single(web.history);
		Assert.Equal(0, web.x);

		Host.Press(KeyCode.Escape);
		Host.Frame(0.1f);
		Assert.True(page.buttonRole.activeSelf);
		Assert.False(page.buttonBack.activeSelf || page.buttonClose.activeSelf);
		Assert.True(page.htmlBox.activeSelf);
		Example.Wait();
		Assert.Null(page.webview);
		Assert.Null(page.GetComponent<WebViewBehavior>());
		Assert.Equal(720, web.x);
		Assert.False(page.htmlBox.activeSelf || Locked);
		Assert.True(ADControl.getInstance().BannerIsShow);
		Assert.Same(Example.panelMain, Receiver);

		ADControl.getInstance().Page6 = true;
		// With Page6 set, a new page 6 opens. The test expects the next Escape to send onBack,
		// which nothing here receives, and the view to stay at x 0.
		page.onNewPage6("https://pages.example/new/");
		Example.Wait();
		Example.Key(KeyCode.Escape);
		Assert.Contains("SendMessage onBack has no receiver!", log.ToString());
		Assert.Equal(0, page.webview.x);
	}

	[Fact]
	public void OldCloseSlidesOutWithAnEarlierPage(){
		OpenTopic();
		page.webview.LoadURL("file:///link.html");
		page.gameObject.SendMessage("onOldClose");
		Assert.Null(page.webview);
		Example.Wait();
		Assert.False(page.htmlBox.activeSelf);
		Assert.Same(Example.panelMain, Receiver);
	}

	[Fact]
	public void AdsLayOutTheBannerNativeAdAndShareBar(){
		Example.Wait();
		Banner();
		Native.height = 1;
		page.gameObject.SendMessage("onCheckNativeAndCPA");
		// The 200 px banner is 2 units. That gives a 6.4 x 2 collider, CPA down 1, native ad down
		// 2 + 0.12, share bar down 2 + 1 + 0.24, and ContentLength 6.13 + 3.24 = 9.37.
		Assert.Equal(new Vector3(6.4f, 2, 0), page.CPA.GetComponent<BoxCollider>().size);
		Assert.True(page.CPA.GetComponent<BoxCollider>().enabled);
		Assert.Equal(new[] { "AD_SHOW ali" }, UnityControl.events);
		Assert.True(Native.report && Native.scroll);
		Assert.Equal(-2.472f - 1, page.CPA.transform.position.y, 4);
		Assert.Equal(-2.472f - 2 - 0.12f, page.native.transform.position.y, 4);
		Assert.Equal(-6.09f - 2 - 1 - 0.24f, page.tShare.transform.position.y, 4);
		Assert.Equal(9.37f, Content, 4);

		Example.Scene("ali", "1.0");
		page = Example.Page6();
		Example.Wait();
		Banner();
		for(int i = 0; i < 2; i++){
			// A second onCheckCPA leaves the layout as the first did, yet each call adds an event,
			// 2 in all.
			page.gameObject.SendMessage("onCheckCPA");
			Assert.Equal(-2.472f - 1, page.CPA.transform.position.y, 4);
			Assert.Equal(-6.09f - 2.12f, page.tShare.transform.position.y, 4);
			Assert.Equal(6.13f + 2.12f, Content, 4);
		}
		Assert.Equal(2, UnityControl.events.Count);
	}

	[Fact]
	public void NativeHeightWithoutBanner(){
		Example.Wait();
		Native.height = 1;
		page.gameObject.SendMessage("onCheckNativeAndCPA");
		// Without a banner the native ad stays put. Only the share bar and the content grow, by 1
		// + 0.12, with no event, and height 0 undoes it.
		Assert.Equal(-2.472f, page.native.transform.position.y);
		Assert.Equal(-6.09f - 1.12f, page.tShare.transform.position.y, 4);
		Assert.Equal(6.13f + 1.12f, Content, 4);
		Assert.Empty(UnityControl.events);
		Native.height = 0;
		page.gameObject.SendMessage("onCheckNativeAndCPA");
		Assert.Equal(-6.09f, page.tShare.transform.position.y);
		Assert.Equal(6.13f, Content);
	}

	[Fact]
	public void NewPage6FitsBetweenP2AndP3(){
		Example.Wait();
		Assert.False(page.isWebviewCanBack());
		page.onPageBack();
		page.onNewPage6Out();
		Assert.False(Locked);

		page.onNewPage6("https://pages.example/new/");
		Assert.Equal("PAGE6_SHOW ali", UnityControl.events[0]);
		// The bottom margin is p3's distance from the screen bottom, so the view sits between p2
		// and p3.
		Assert.Equal(new[] { 0, Top(page.p2), 0, 1280 - Top(page.p3) }, page.webview.margins);
		Example.Wait();
		// htmlBox centres at -0.3, between p2 (3.6) and p3 (-4.2). Its collider is their 7.8 apart
		// divided by the 1.125 scale of a 720 px wide screen.
		Assert.Equal(-0.3f, page.htmlBox.transform.position.y, 4);
		Assert.Equal(7.8f / 1.125f, page.htmlBox.GetComponent<BoxCollider>().size.y, 4);
		Assert.False(page.isWebviewCanBack());
		page.onPageBack();
		Assert.Single(page.webview.history);
		page.webview.LoadURL("https://pages.example/new/2");
		Assert.True(page.isWebviewCanBack());
		page.onPageBack();
		Assert.Equal("https://pages.example/new/", page.webview.history[0]);
		Assert.Single(page.webview.history);
		page.onNewPage6Out();
		Example.Wait();
		Assert.Null(page.webview);
		Assert.False(page.htmlBox.activeSelf);
	}

	[Fact]
	public void LeavingForPage1KeepsInputLocked(){
		OpenTopic();
		Exchange.isOutPage6ForPage1 = true;
		Example.Key(KeyCode.Escape);
		// The flag is consumed and the keys go back to panelMain, but the lock stays on. An
		// onTopic2 message also goes out that nothing here receives.
		Assert.False(Exchange.isOutPage6ForPage1);
		Assert.False(page.htmlBox.activeSelf);
		Assert.Same(Example.panelMain, Receiver);
		Assert.True(Locked);
		Assert.Contains("SendMessage onTopic2 has no receiver!", log.ToString());
	}

	[Fact]
	public void VisibleAreaRunsFromP2ToP3(){
		Example.Wait();
		GameObject p3 = new GameObject("p3b");
		p3.transform.position = new Vector3(0, -3, 0);
		page.gameObject.SendMessage("UIAdjustment", p3);
		// From p2 at 3.6 down to the given -3 is 6.6. After p2 moves to 4, RefleshLayout gives 7,
		// so the given object is still the one used, not p3 at -4.2.
		Assert.Equal(6.6f, page.GetComponent<tk2dUIScrollableArea>().VisibleAreaLength, 4);
		Assert.Equal(new Vector3(0, 0, 0), page.transform.localPosition);
		Exchange.PageNum = 1;
		page.gameObject.SendMessage("UIAdjustment", p3);
		Assert.Equal(new Vector3(0, -20, 0), page.transform.localPosition);
		page.p2.transform.position = new Vector3(0, 4, 0);
		page.RefleshLayout();
		Assert.Equal(7f, page.GetComponent<tk2dUIScrollableArea>().VisibleAreaLength, 4);
	}

	[Fact]
	public void DisablingThePageStopsTheNativeAdUnlessQuitting(){
		Example.Wait();
		page.gameObject.SendMessage("onCheckNativeAndCPA");
		page.gameObject.SetActive(false);
		// Disabling the page turns reporting and scrolling off, except after onQuitApp.
		Assert.False(Native.report || Native.scroll);
		page.gameObject.SetActive(true);
		page.gameObject.SendMessage("onCheckNativeAndCPA");
		page.gameObject.SendMessage("onQuitApp");
		page.gameObject.SetActive(false);
		Assert.True(Native.report && Native.scroll);
	}
}
