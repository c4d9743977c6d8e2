// Loads the scenes as the example builds them and plays them as a player would.
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play {
	public static void Load(string scene, int seed = 1) {
		Scenes.Register();
		Engine.Reset();
		Random.InitState(seed);
		Engine.LoadScene(scene);
		Engine.Frame();
	}

	// GamePlayScene with the hero walked in and standing.
	public static HeroScript Game(int seed = 1) {
		Load("GamePlayScene", seed);
		Engine.Run(1.5f);
		return Hero;
	}

	public static HeroScript Hero { get { return Get<HeroScript>("Character"); } }

	public static T Get<T>(string name) where T : Component {
		return GameObject.Find(name).GetComponent<T>();
	}

	public static void Hold(string axis, float value, float seconds) {
		Engine.SetAxis(axis, value);
		Engine.Run(seconds);
		Engine.SetAxis(axis, 0);
	}

	public static void Press(string button, float seconds = 0.5f) {
		Engine.Press(button);
		Engine.Run(seconds);
	}

	public static void Click(string name) {
		GameObject.Find(name).GetComponent<Button>().onClick.Invoke();
		Engine.Frame();
		Engine.Frame();
	}

	// Puts the hero down at x on the ground, as a respawn would, and lets the camera catch up.
	public static void Put(float x) {
		Hero.transform.position = new Vector3(x, -1, 0);
		Engine.Run(Mathf.Abs(x + 1.5f - GameObject.Find("Main Camera").transform.position.x) / 2.5f + 0.1f);
	}

	public static GameObject[] All(string name) {
		return System.Array.FindAll(GameObject.FindGameObjectsWithTag("Untagged"), o => o.name == name);
	}

	public static bool Said(string line) {
		return Engine.events.Contains(line);
	}
}
