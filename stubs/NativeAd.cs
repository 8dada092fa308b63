// Stand-in for the native ad SDK's view: shows the ad of the height the ad network answered.
using UnityEngine;

public class NativeAd : MonoBehaviour {
	// What the ad network answered, set by the host; 0 is no ad.
	public float height;
	public bool report, scroll;
	public string id;
	float shown;
	System.Action<float> onHeight;

	public void OnChangeHeight(System.Action<float> callback){
		onHeight = callback;
	}

	public void setReport(bool report){
		this.report = report;
	}

	public void setScroll(bool scroll){
		this.scroll = scroll;
	}

	public void setID(string id){
		this.id = id;
	}

	public void showNative(){
		shown = height;
		onHeight(shown);
	}

	public float Height(){
		return shown;
	}
}
