using UnityEngine;

// The layout is 640 x 960 px, 6.4 x 9.6 units at 100 px a unit.
public class UIadaptation {

	public static Vector2 getXY(){
		return new Vector2(Screen.width/640f,Screen.height/960f);
	}

	public static float getOnly(){
		return System.Math.Min(getXY().x,getXY().y);
	}
}
