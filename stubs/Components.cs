// Stand-in for Unity's small engine services and components (Time, Input, PlayerPrefs, audio,
// sprites, animator states, Application, Screen and the Android bridge): state only, nothing is
// drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale { get; set; } = 1;
	}

	public enum KeyCode {
		None,
		Escape
	}

	public static class Input {
		public static bool GetKeyDown(KeyCode key) {
			return Engine.Down(key.ToString());
		}
	}

	// Held in memory for as long as the process runs.
	public static class PlayerPrefs {
		internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();

		public static int GetInt(string key) {
			return values.TryGetValue(key, out int value) ? value : 0;
		}

		public static void SetInt(string key, int value) {
			values[key] = value;
		}
	}

	public static class AudioListener {
		public static float volume { get; set; } = 1;
	}

	public class AudioClip : Object {
	}

	public class Sprite : Object {
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;

		public void Play() {
			Engine.Say("sound: " + (clip ? clip.name : "none") + " from " + name);
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
	}

	public class SpriteRenderer : Renderer {
		public Color color = Color.white;
		public Sprite sprite;
	}

	// States have length 1 and no clips or transitions: a trigger alone changes no state.
	public class Animator : Behaviour {
		public readonly List<string> triggers = new List<string>();
		string state = "";
		float normalizedTime;

		public void SetTrigger(string name) {
			triggers.Add(name);
		}

		public void Play(string stateName) {
			state = stateName;
			normalizedTime = 0;
		}

		internal void Advance(float deltaTime) {
			normalizedTime += deltaTime;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) {
			return new AnimatorStateInfo(state, normalizedTime);
		}
	}

	public struct AnimatorStateInfo {
		readonly string name;

		internal AnimatorStateInfo(string name, float normalizedTime) {
			this.name = name;
			this.normalizedTime = normalizedTime;
		}

		public float normalizedTime { get; }

		public float length { get { return 1; } }

		public bool IsName(string stateName) {
			return name == stateName;
		}
	}

	public enum RuntimePlatform {
		LinuxPlayer,
		Android
	}

	public static class Application {
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
		public static bool quitting { get; internal set; }

		public static void Quit() {
			quitting = true;
			Engine.Say("quit");
		}
	}

	public static class Screen {
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
	}

	// The Android bridge: a call on the current activity is said to the host.
	public class AndroidJavaObject : IDisposable {
		readonly string className;

		public AndroidJavaObject(string className) {
			this.className = className;
		}

		public T GetStatic<T>(string fieldName) where T : AndroidJavaObject {
			return (T)new AndroidJavaObject(className + "." + fieldName);
		}

		public void Call(string methodName, params object[] args) {
			Engine.Say("android: " + className + "." + methodName);
		}

		public void Dispose() {
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className) {
		}
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		// The scene is built at the end of the frame by the builder that the host registered.
		public static void LoadScene(string sceneName) {
			Engine.RequestScene(sceneName);
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text = "";
	}

	public class Image : Behaviour {
		public Sprite sprite;
	}

	public class Button : Behaviour {
		public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();

		public class ButtonClickedEvent {
			readonly List<Action> listeners = new List<Action>();

			public void AddListener(Action call) {
				listeners.Add(call);
			}

			public void Invoke() {
				foreach (Action call in listeners) {
					call();
				}
			}
		}
	}
}
