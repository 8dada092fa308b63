// Stand-in for the 2D Toolkit plug-in: the members the scripts call, and Tap() for the host.
using UnityEngine;

public class tk2dUIItem : MonoBehaviour {
	public event System.Action<tk2dUIItem> OnClickUIItem, OnUpUIItem, OnDownUIItem;

	// The object that gets the three messages, with this item, as the editor sets them.
	public GameObject target;
	public string downMessage, upMessage, clickMessage;

	public void Tap(){
		Raise(OnDownUIItem, downMessage);
		Raise(OnUpUIItem, upMessage);
		Raise(OnClickUIItem, clickMessage);
	}

	void Raise(System.Action<tk2dUIItem> handlers, string message){
		if(handlers != null){
			handlers(this);
		}
		if(target != null){
			target.SendMessage(message, this);
		}
	}
}

public class tk2dSlicedSprite : Component {
	public Color color;
}

public class tk2dSprite : Component {
	public string spriteName;

	public void SetSprite(string name){
		spriteName = name;
	}
}

public class tk2dTextMesh : Component {
	public string text;
}

public class tk2dUIScrollableArea : Component {
	public float VisibleAreaLength, ContentLength;
}
