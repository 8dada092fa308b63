/*
 * Checks PanelInfo in Example's scene: it slides in, shows the version, the website and a channel
 * icon, and opens a page per line. Escape closes the page, then the panel. Open rebuilds the scene
 * for one channel and waits out the slide, and console output is captured to check messages
 * nothing receives.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class PanelInfoTest {

	PanelInfo info;
	StringWriter log = new StringWriter();

	void Open(string channel){
		Console.SetOut(log);
		Example.Scene(channel, "1.0");
		info = Example.Info();
		Example.Wait();
	}

	bool Locked { get { return LockScreen.getInstance().isLock; } }

	[Fact]
	public void StartSlidesInWithVersionWebsiteAndChannelIcon(){
		Example.Scene("ali", "1.0");
		ADControl.getInstance().BannerIsShow = true;
		info = Example.Info();
		// One 0.1 s frame in, the panel has cleared BannerIsShow and is still sliding in from the
		// right, with input locked.
		Host.Frame(0.1f);
		Assert.False(ADControl.getInstance().BannerIsShow);
		Assert.True(Locked);
		Assert.True(info.transform.localPosition.x > 0);
		Example.Wait();
		Assert.False(Locked);
		Assert.Equal(0, info.transform.localPosition.x);
		Assert.Equal(1.125f, info.transform.localScale.x);
		Assert.Equal("V1.0", info.version.text);
		Assert.Equal(Exchange.Website, info.website.text);
		Assert.Same(info.gameObject, keyMonitor.getInstance().CurrentReceiver);
		// ali and vivo get the 144_ali icon, and official gets 144.
		foreach(string[] c in new[] { new[] { "ali", "144_ali" }, new[] { "vivo", "144_ali" }, new[] { "official", "144" } }){
			Open(c[0]);
			Assert.Equal(c[1], info.icon.GetComponent<tk2dSprite>().spriteName);
		}
		Example.Scene("ali", "1.0");
		Screen.width = 1920;
		Screen.height = 1080;
		info = Example.Info();
		Example.Wait();
		// On the wide screen the test expects scale 1, not the 1.125 of the tall one.
		Assert.Equal(1, info.transform.localScale.x);
	}

	[Fact]
	public void LinesOpenTheirPages(){
		Open("ali");
		// Each pair is a line name, then the path after Exchange.Website. line1 and line3 share a
		// page, as do line2 and line4.
		string[] pages = { "line1", "0-private/KLJK/", "line2", "0-service/", "line2-1", "0-PrivateSetting/KLJK/", "line3", "0-private/KLJK/", "line4", "0-service/" };
		for(int i = 0; i < pages.Length; i += 2){
			Example.Tap(GameObject.Find(pages[i]));
			Assert.Equal("https://pages.example/" + pages[i + 1], info.webview.history[0]);
			Assert.Equal("info_title2", info.title.GetComponent<tk2dSprite>().spriteName);
			Assert.True(info.htmlBox.activeSelf);
			Assert.Equal(info.buttonDownColor, GameObject.Find(pages[i]).GetComponent<tk2dSlicedSprite>().color);
			Example.Key(KeyCode.Escape);
		}
		GameObject other = GameObject.Find("line1");
		other.name = "line0";
		// Once renamed, the button opens nothing, so the panel goes by the item's name.
		Example.Tap(other);
		Assert.Null(info.webview);
		Assert.Equal("info_title", info.title.GetComponent<tk2dSprite>().spriteName);
	}

	[Fact]
	public void BackKeyClosesThePageThenThePanel(){
		Open("ali");
		Example.Tap(GameObject.Find("line1"));
		WebViewBehavior web = info.webview;
		Host.Press(KeyCode.Escape);
		Host.Frame(0.1f);
		Assert.True(Locked);
		Assert.Equal("info_title", info.title.GetComponent<tk2dSprite>().spriteName);
		Assert.False(info.htmlBox.activeSelf);
		Example.Wait();
		Assert.Equal(720, web.x);
		Assert.Null(info.GetComponent<WebViewBehavior>());
		Assert.False(Locked);
		Assert.NotNull(GameObject.Find("PanelInfo"));

		Host.Press(KeyCode.Escape);
		Host.Frame(0.1f);
		// The second Escape sends onRight, which nothing here receives. The panel keeps the keys
		// until its slide-out ends and it is gone.
		Assert.Contains("SendMessage onRight has no receiver!", log.ToString());
		Assert.True(Locked);
		Assert.Same(info.gameObject, keyMonitor.getInstance().CurrentReceiver);
		Example.Wait();
		Assert.Same(Example.panelMain, keyMonitor.getInstance().CurrentReceiver);
		Assert.False(Locked);
		Assert.Null(GameObject.Find("PanelInfo"));
	}
}
