/*
 * Unless LockScreen is locked, each frame sends every key pressed down in that frame to
 * CurrentReceiver as onKeyCode. Awake makes the newest instance the shared one.
 */
using UnityEngine;

public class keyMonitor : MonoBehaviour {

	static keyMonitor instance;

	public GameObject CurrentReceiver;

	void Awake () {
		instance = this;
	}

	public static keyMonitor getInstance(){
		return instance;
	}

	void Update () {
		if(LockScreen.getInstance().isLock){
			return;
		}
		foreach(KeyCode kc in System.Enum.GetValues(typeof(KeyCode))){
			if(Input.GetKeyDown(kc)){
				CurrentReceiver.SendMessage("onKeyCode",kc);
			}
		}
	}
}
