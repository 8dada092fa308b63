/*
 * Checks keyMonitor and UIadaptation on their own. The assembly attribute runs all tests one at a
 * time, since they share the scene list and the singletons.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ClassesTest {

	class Receiver : MonoBehaviour {
		public List<KeyCode> keys = new List<KeyCode>();

		void onKeyCode(KeyCode kc){
			keys.Add(kc);
		}
	}

	[Fact]
	public void KeyMonitorHandsKeysToTheReceiverUnlessLocked(){
		Host.Clear();
		LockScreen.getInstance().unlockAll();
		new GameObject("keyMonitor").AddComponent<keyMonitor>();
		Receiver r = new GameObject("receiver").AddComponent<Receiver>();
		keyMonitor.getInstance().CurrentReceiver = r.gameObject;
		Host.Press(KeyCode.Escape);
		// The press becomes down in the first frame and is cleared by the second, so Escape
		// arrives once, not twice.
		Host.Frame(0.1f);
		Host.Frame(0.1f);
		Assert.Equal(new[] { KeyCode.Escape }, r.keys);

		LockScreen.getInstance().lockAll();
		Host.Press(KeyCode.A);
		Host.Frame(0.1f);
		Assert.Single(r.keys);
		LockScreen.getInstance().unlockAll();
	}

	[Fact]
	public void UIadaptationScalesByTheSmallerFactor(){
		Screen.width = 720;
		Screen.height = 1280;
		Assert.Equal(1.125f, UIadaptation.getXY().x);
		Assert.Equal(1280 / 960f, UIadaptation.getXY().y);
		Assert.Equal(1.125f, UIadaptation.getOnly());
		// 1920/640 is 3 but 1080/960 is 1.125, so the smaller factor wins again.
		Screen.width = 1920;
		Screen.height = 1080;
		Assert.Equal(1.125f, UIadaptation.getOnly());
		Assert.Equal(3f, UIadaptation.getXY().x);
	}
}
