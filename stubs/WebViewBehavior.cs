// Stand-in for the native web view plug-in: keeps margins, page history and visibility, and slides
// over the frames the host runs, then calls back by object name as the native side does.
using System.Collections.Generic;
using UnityEngine;

public class WebViewBehavior : MonoBehaviour {
	public int[] margins;
	public List<string> history = new List<string>();
	public bool visible;
	public float x;
	float fromX, toX, time, duration = -1;
	string objectName, method;

	public void SetMargins(int left, int top, int right, int bottom){
		margins = new int[] { left, top, right, bottom };
	}

	public void LoadURL(string url){
		history.Add(url);
	}

	public void SetVisibility(bool visibility){
		visible = visibility;
	}

	public void Move(int fromX, int toX, int fromY, int toY, int milliseconds, string objectName, string method){
		this.fromX = fromX;
		this.toX = toX;
		this.objectName = objectName;
		this.method = method;
		x = fromX;
		time = 0;
		duration = milliseconds / 1000f;
	}

	void Update(){
		if(duration < 0){
			return;
		}
		time += Time.deltaTime;
		x = fromX + (toX - fromX) * System.Math.Min(1, time / duration);
		if(time >= duration){
			duration = -1;
			GameObject.Find(objectName).SendMessage(method, "end");
		}
	}

	public bool isCanBack(){
		return history.Count > 1;
	}

	public void goBack(){
		if(isCanBack()){
			history.RemoveAt(history.Count - 1);
		}
	}
}
