// Stand-in for the app's Android side and its UMeng analytics: channel and version as the host set them,
// and the events sent, logged and kept.
using System.Collections.Generic;
using UnityEngine;

public static class UnityControl {
	public static string channel, version;
	public static List<string> events = new List<string>();

	public static string GetUMengChannel(){
		return channel;
	}

	public static string GetAppVersion(){
		return version;
	}

	public static void SendUMengClick(string eventId, string channelName){
		Debug.Log("UMeng " + eventId + " " + channelName);
		events.Add(eventId + " " + channelName);
	}
}
