/*
 * Holds one shared set of ad flags, made on the first getInstance call; Example.Scene resets them
 * between runs.
 */
using UnityEngine;

public class ADControl {

	static ADControl instance;

	public bool Page6 = false;
	public bool WebviewCanClose = false;
	public bool BannerIsShow = false;
	public bool WtsState = false;
	public Sprite WtsSprite;

	public static ADControl getInstance(){
		if(instance == null){
			instance = new ADControl();
		}
		return instance;
	}
}
