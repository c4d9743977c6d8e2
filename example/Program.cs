// The start: does the host's part. It registers the two scenes, loads MenuScene as a build of the
// game does, and plays the steps typed on the command line, printing one line after each.
using System;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Program {
	public static int Main(string[] steps) {
		Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
		Engine.said += Console.WriteLine;
		Scenes.Register();
		UnityEngine.Random.InitState(1);
		Engine.LoadScene("MenuScene");
		foreach (string step in steps) {
			if (!Play(step)) {
				Console.WriteLine("unknown step: " + step);
				return 2;
			}
			Console.WriteLine(step + " | " + Describe());
			if (Application.quitting) {
				break;
			}
		}
		return 0;
	}

	static bool Play(string step) {
		string[] parts = step.Split(':', 2);
		string name = parts[0];
		float seconds = 0.5f;
		if (parts.Length > 1 && name != "click" && !float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) {
			return false;
		}
		switch (name) {
			case "wait":
				Engine.Run(seconds);
				return true;
			case "left":
			case "right":
				Hold("Horizontal", name == "left" ? -1 : 1, seconds);
				return true;
			case "up":
			case "down":
				Hold("Vertical", name == "down" ? -1 : 1, seconds);
				return true;
			case "jump":
			case "fire":
			case "bomb":
			case "pause":
				Engine.Press(char.ToUpper(name[0]) + name.Substring(1));
				Engine.Run(seconds);
				return true;
			case "esc":
				Engine.Press(KeyCode.Escape.ToString());
				Engine.Frame();
				return true;
			case "click":
				Click(parts.Length > 1 ? parts[1] : "");
				return true;
			case "android":
				Application.platform = RuntimePlatform.Android;
				return true;
		}
		return false;
	}

	static void Hold(string axis, float value, float seconds) {
		Engine.SetAxis(axis, value);
		Engine.Run(seconds);
		Engine.SetAxis(axis, 0);
	}

	// Clicks the button of that name on the screen that is open, as the engine would.
	static void Click(string name) {
		GameObject found = GameObject.Find(name);
		Button button = found ? found.GetComponent<Button>() : null;
		if (button == null) {
			Console.WriteLine("no button " + name + " on this screen");
			return;
		}
		button.onClick.Invoke();
		// A scene that the click loads is built at the end of this frame and starts in the next.
		Engine.Frame();
		Engine.Frame();
	}

	static string Describe() {
		string common = string.Format("{0} t={1:0.00} scale={2}", Engine.sceneName, Time.time, Time.timeScale);
		if (Engine.sceneName == "MenuScene") {
			MainMenuCamera tour = GameObject.Find("Main Camera").GetComponent<MainMenuCamera>();
			int holes = Array.FindAll(tour.listBuletHole, o => o.activeSelf).Length;
			return string.Format("{0} camera={1} icon={2} holes={3} AudioKey={4} volume={5}", common, tour.transform.position,
				tour.iconPress.color, holes, PlayerPrefs.GetInt(Common.audioKey), AudioListener.volume);
		}
		GameObject hero = GameObject.Find("Character");
		CameraScript camera = GameObject.Find("Main Camera").GetComponent<CameraScript>();
		CanvasScript canvas = GameObject.Find("Canvas").GetComponent<CanvasScript>();
		int soldiers = Array.FindAll(GameObject.FindGameObjectsWithTag("Enemy"), o => !o.GetComponent<EnemyScript>().isDie).Length;
		string layers = (canvas.pauseLayer.activeSelf ? "pause " : "") + (canvas.gameOverLayer.activeSelf ? "gameover " : "")
			+ (canvas.rateLayer && canvas.rateLayer.activeSelf ? "rate " : "");
		return string.Format("{0} hero={1} top={2} bottom={3} health={4} bombs={5} camera.x={6:0.00} maxOffset.x={7:0.00} soldiers={8} plane={9} tank={10} boss={11} layers=[{12}] AudioKey={13} RatedKey={14} gameOvers={15}",
			common, hero.transform.position, hero.GetComponent<HeroScript>().topBody.GetComponent<HeroTopScript>().state,
			hero.GetComponent<HeroScript>().bottomBody.GetComponent<HeroBottomScript>().state, Common.GetHeath(), Common.GetBomb(),
			camera.transform.position.x, camera.maxOffset.x, soldiers, Alive(GameObject.Find("Plane")), Alive(GameObject.Find("Tank")),
			Alive(GameObject.FindGameObjectWithTag("Boss")), layers.Trim(), PlayerPrefs.GetInt(Common.audioKey),
			PlayerPrefs.GetInt(Common.rateKey), PlayerPrefs.GetInt(Common.gameOverCount));
	}

	static string Alive(GameObject o) {
		return o ? "alive at " + o.transform.position : "none";
	}
}
