// Stand-in for the DOTween plug-in: a local x move over the frames the host runs, then its callback.
using UnityEngine;

namespace DG.Tweening {

	public delegate void TweenCallback();

	public class Tweener : MonoBehaviour {
		internal float from, to, duration, time;
		TweenCallback complete;

		public Tweener OnComplete(TweenCallback action){
			complete = action;
			return this;
		}

		void Update(){
			time += Time.deltaTime;
			float t = System.Math.Min(1, time / duration);
			transform.localPosition = new Vector3(from + (to - from) * t, transform.localPosition.y, transform.localPosition.z);
			if(t >= 1){
				enabled = false;
				if(complete != null){
					complete();
				}
			}
		}
	}

	public static class ShortcutExtensions {
		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration){
			Tweener t = target.gameObject.AddComponent<Tweener>();
			t.from = target.localPosition.x;
			t.to = endValue;
			t.duration = duration;
			return t;
		}
	}
}
