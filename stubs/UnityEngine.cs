// Stand-in for the Unity engine: only the members the scripts call, and Host, which does Unity's part
// (frames, key presses, an empty scene) for the example and the tests.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public virtual string name { get; set; }

		public static void Destroy(Object obj){
			// Removes the object at once and calls neither OnDisable nor OnDestroy, unlike Unity,
			// which destroys at the end of the frame after calling them.
			GameObject.scene.Remove(obj as GameObject);
			if(obj is Component c){
				c.gameObject.components.Remove(c);
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public override string name { get { return gameObject.name; } }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>(){
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		internal bool Call(string method, object value){
			MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if(m == null){
				return false;
			}
			m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { value });
			return true;
		}
	}

	public class GameObject : Object {
		internal static List<GameObject> scene = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public Transform transform;
		public bool activeSelf = true;

		public GameObject(string name){
			this.name = name;
			transform = AddComponent<Transform>();
			scene.Add(this);
		}

		public static GameObject Find(string name){
			return scene.Find(g => g.name == name && g.activeSelf);
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			if(c is MonoBehaviour m){
				m.Call("Awake", null);
			}
			return c;
		}

		public T GetComponent<T>(){
			return components.OfType<T>().FirstOrDefault();
		}

		internal List<MonoBehaviour> Behaviours(){
			return components.OfType<MonoBehaviour>().ToList();
		}

		public void SetActive(bool value){
			bool was = activeSelf;
			activeSelf = value;
			// Only deactivation calls OnDisable here. Activating calls no OnEnable, unlike Unity,
			// which calls OnEnable on each enabled behaviour.
			if(was && !value){
				foreach(MonoBehaviour b in Behaviours()){
					b.Call("OnDisable", null);
				}
			}
		}

		public void SendMessage(string methodName, object value = null){
			bool received = false;
			foreach(MonoBehaviour b in Behaviours()){
				received |= b.Call(methodName, value);
			}
			if(!received){
				Debug.Log("SendMessage " + methodName + " has no receiver!");
			}
		}
	}

	// Nothing here has a parent, so position and localPosition are one point.
	public class Transform : Component {
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 localPosition { get { return position; } set { position = value; } }

		public Vector3 InverseTransformPoint(Vector3 p){
			return new Vector3((p.x - position.x) / localScale.x, (p.y - position.y) / localScale.y, (p.z - position.z) / localScale.z);
		}
	}

	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y){
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z){
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b){
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}
	}

	public struct Color {
		public float r, g, b, a;
		public static readonly Color white = new Color(1, 1, 1, 1);

		public Color(float r, float g, float b, float a){
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	// An orthographic camera centred on its transform, y up from the bottom of the screen.
	public class Camera : Behaviour {
		public static Camera main;
		public float orthographicSize;

		public Vector3 WorldToScreenPoint(Vector3 p){
			float pixels = Screen.height / (2 * orthographicSize);
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) * pixels + Screen.width / 2f, (p.y - c.y) * pixels + Screen.height / 2f, p.z - c.z);
		}
	}

	public static class Screen {
		public static int width, height;
	}

	public class Sprite : Object {
		public Texture2D texture;
	}

	public class Texture2D : Object {
		public int width, height;

		public Texture2D(int width, int height){
			this.width = width;
			this.height = height;
		}
	}

	public class SpriteRenderer : Component {
		public Sprite sprite;
	}

	public class BoxCollider : Behaviour {
		public Vector3 size;
	}

	/// <summary>
	/// There are only two keys, so keyMonitor's scan of every KeyCode checks just these, unlike
	/// Unity's enum, which lists every key.
	/// </summary>
	public enum KeyCode { Escape = 27, A = 97 }

	public static class Input {
		internal static List<KeyCode> pressed = new List<KeyCode>(), down = new List<KeyCode>();

		public static bool GetKeyDown(KeyCode key){
			return down.Contains(key);
		}
	}

	public static class Debug {
		public static void Log(object message){
			System.Console.WriteLine(message);
		}
	}

	public static class Application {
		public static string persistentDataPath;
	}

	public static class Time {
		public static float deltaTime;
	}

	// Unity's part: runs a frame, presses a key for the next frame, empties the scene.
	public static class Host {
		public static void Frame(float deltaTime){
			Time.deltaTime = deltaTime;
			Input.down = Input.pressed;
			Input.pressed = new List<KeyCode>();
			foreach(MonoBehaviour b in Live()){
				if(!b.started){
					b.started = true;
					b.Call("Start", null);
				}
			}
			foreach(MonoBehaviour b in Live()){
				if(b.started){
					b.Call("Update", null);
				}
			}
		}

		static List<MonoBehaviour> Live(){
			return GameObject.scene.Where(g => g.activeSelf).SelectMany(g => g.Behaviours()).Where(b => b.enabled).ToList();
		}

		public static void Press(KeyCode key){
			Input.pressed.Add(key);
		}

		public static void Clear(){
			GameObject.scene.Clear();
		}
	}
}
