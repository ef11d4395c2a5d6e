// Stand-in for the Unity engine: Unity is a host that is not rebuilt here. It holds only the
// members the game's scripts call, and runs them as Unity would: frames, coroutines, GUI clicks,
// resources and prefs. Engine, at the end, is the host side that the example and the tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
	}

	public class Texture : Object {}
	public class Texture2D : Texture {}
	public class Font : Object {}
	public class GUISkin : Object {}

	public class Material : Object
	{
		public void SetFloat(string name, float value)
		{
			Engine.log.Add(FormattableString.Invariant($"material {name} = {value}"));
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component {}
	public class GUITexture : Behaviour {}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class AudioSource : Behaviour
	{
		public void Play()
		{
			Engine.log.Add("audio play");
		}

		public void Stop()
		{
			Engine.log.Add("audio stop");
		}
	}

	public class MonoBehaviour : Behaviour
	{
		// Runs the routine up to its first yield at once; the engine resumes it once a frame.
		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext())
				Engine.routines.Add(routine);
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			Engine.objects.Add(this);
		}

		public static GameObject Find(string name)
		{
			return Engine.objects.Find(o => o.name == name);
		}

		// Fills each public field of a serializable class type, as Unity's serializer does.
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			foreach (FieldInfo field in typeof(T).GetFields()) {
				Type type = field.FieldType;
				if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
					field.SetValue(component, Activator.CreateInstance(type));
			}
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)components.Find(c => c is T);
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public override string ToString()
		{
			return FormattableString.Invariant($"({x},{y},{width},{height})");
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public static Color yellow { get { return new Color { r = 1f, g = 0.92f, b = 0.016f, a = 1f }; } }
	}

	public enum TextAnchor { MiddleCenter }
	public enum ScreenOrientation { Landscape }
	public enum KeyCode { Escape }
	public enum AndroidActivityIndicatorStyle { Large }

	[Serializable]
	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor;
	}

	[Serializable]
	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState();
		public int fontSize;
		public TextAnchor alignment;
		public Font font;
	}

	public static class Screen
	{
		// Set by the host before the scene is built.
		public static int width = 800, height = 480;
		public static ScreenOrientation orientation;
	}

	public static class Mathf
	{
		public static float Min(float a, float b)
		{
			return a < b ? a : b;
		}
	}

	public static class Resources
	{
		// Finds Resources/<path>.<ext> beside the program: a font file gives a Font, an image a Texture2D.
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string folder = Path.GetDirectoryName(file);
			if (!Directory.Exists(folder))
				return null;
			foreach (string found in Directory.GetFiles(folder, Path.GetFileName(file) + ".*")) {
				Object asset = Path.GetExtension(found) == ".ttf" ? new Font() : new Texture2D();
				asset.name = path;
				return asset;
			}
			return null;
		}
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt(string key)
		{
			int value;
			ints.TryGetValue(key, out value);
			return value;
		}

		public static void SetInt(string key, int value)
		{
			ints[key] = value;
			Engine.log.Add("pref " + key + " = " + value);
		}

		public static void Save() {}
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key)
		{
			return Engine.key == key;
		}
	}

	public static class Handheld
	{
		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style)
		{
			Engine.log.Add("activity indicator style " + style);
		}

		public static void StartActivityIndicator()
		{
			Engine.log.Add("activity indicator on");
		}
	}

	public class AsyncOperation
	{
		internal int level;
		public float progress;

		public bool isDone { get { return progress >= 1f; } }
	}

	public class WaitForSeconds
	{
		public WaitForSeconds(float seconds) {}
	}

	public static class Application
	{
		public static void LoadLevel(string name)
		{
			Engine.log.Add("load scene " + name);
			Engine.sceneLoaded = true;
		}

		public static void LoadLevel(int index)
		{
			LoadLevel(index.ToString());
		}

		public static AsyncOperation LoadLevelAsync(int index)
		{
			AsyncOperation operation = new AsyncOperation { level = index };
			Engine.loads.Add(operation);
			Engine.log.Add("load scene " + index + " in the background");
			return operation;
		}
	}

	public static class GUI
	{
		public static GUISkin skin;

		public static void DrawTexture(Rect position, Texture image)
		{
			Engine.log.Add("texture " + image?.name + " " + position);
		}

		// True for the first button of the frame whose rect holds the frame's click, which it uses up.
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			bool clicked = Engine.click is (float x, float y) && x >= position.x && x < position.x + position.width && y >= position.y && y < position.y + position.height;
			if (clicked)
				Engine.click = null;
			Engine.log.Add("button " + style.normal.background?.name + " " + position + (clicked ? " clicked" : ""));
			return clicked;
		}
	}

	// Host side, not part of Unity: the example and the tests run frames and read the log here.
	public static class Engine
	{
		// What the engine did and showed, a line each.
		public static List<string> log = new List<string>();
		// Set once a scene load takes the player out of the current scene.
		public static bool sceneLoaded;
		internal static (float x, float y)? click;
		internal static KeyCode? key;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<IEnumerator> routines = new List<IEnumerator>();
		internal static List<AsyncOperation> loads = new List<AsyncOperation>();

		// Runs one frame in Unity's order: Update, then background loads and coroutines, then OnGUI.
		public static void Frame((float x, float y)? click = null, KeyCode? key = null)
		{
			Engine.click = click;
			Engine.key = key;
			Call("Update");
			foreach (AsyncOperation operation in loads.ToArray()) {
				operation.progress += 0.25f;
				if (operation.isDone) {
					loads.Remove(operation);
					log.Add("scene " + operation.level + " loaded");
					sceneLoaded = true;
				}
			}
			foreach (IEnumerator routine in routines.ToArray())
				if (!routine.MoveNext())
					routines.Remove(routine);
			Call("OnGUI");
			Engine.click = null;
			Engine.key = null;
		}

		// Empties the scene, prefs and log, as a new run of the player would.
		public static void Reset()
		{
			log.Clear();
			objects.Clear();
			routines.Clear();
			loads.Clear();
			PlayerPrefs.ints.Clear();
			sceneLoaded = false;
		}

		private static void Call(string message)
		{
			foreach (GameObject gameObject in objects.ToArray())
				foreach (Component component in gameObject.components.ToArray())
					if (component is MonoBehaviour)
						component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(component, null);
		}
	}
}
