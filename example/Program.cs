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
		string[] held = step.Split('+', 2);
		if (held.Length > 1) {
			return Hold(held[0], () => Play(held[1]));
		}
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
			case "up":
			case "down":
				return Hold(name, () => {
					Engine.Run(seconds);
					return true;
				});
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

	// Holds a direction (left, right, up, down) for the whole of a step, then lets go.
	static bool Hold(string direction, Func<bool> step) {
		string axis = direction == "left" || direction == "right" ? "Horizontal" : direction == "up" || direction == "down" ? "Vertical" : null;
		if (axis == null) {
			return false;
		}
		Engine.SetAxis(axis, direction == "left" || direction == "down" ? -1 : 1);
		bool known = step();
		Engine.SetAxis(axis, 0);
		return known;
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
			return string.Format("{0} camera={1} icon={2} holes={3} AudioKey={4} volume={5} sound={6}", common, tour.transform.position,
				tour.iconPress.color, holes, PlayerPrefs.GetInt(Common.audioKey), AudioListener.volume, SoundSprite());
		}
		GameObject hero = GameObject.Find("Character");
		CameraScript camera = GameObject.Find("Main Camera").GetComponent<CameraScript>();
		CanvasScript canvas = GameObject.Find("Canvas").GetComponent<CanvasScript>();
		int soldiers = Array.FindAll(GameObject.FindGameObjectsWithTag("Enemy"), o => !o.GetComponent<EnemyScript>().isDie).Length;
		string layers = (canvas.pauseLayer.activeSelf ? "pause " : "") + (canvas.gameOverLayer.activeSelf ? "gameover " : "")
			+ (canvas.rateLayer && canvas.rateLayer.activeSelf ? "rate " : "");
		if (canvas.pauseLayer.activeSelf) {
			layers += "sound=" + SoundSprite();
		}
		return string.Format("{0} hero={1} top={2} bottom={3} health={4} bombs={5} hud=[{6}|{7}] camera.x={8:0.00} maxOffset.x={9:0.00} soldiers={10} plane={11} tank={12} boss={13} layers=[{14}] AudioKey={15} RatedKey={16} gameOvers={17}",
			common, hero.transform.position, hero.GetComponent<HeroScript>().topBody.GetComponent<HeroTopScript>().state,
			hero.GetComponent<HeroScript>().bottomBody.GetComponent<HeroBottomScript>().state, Common.GetHeath(), Common.GetBomb(),
			canvas.textHeath.text, canvas.textBomb.text, camera.transform.position.x, camera.maxOffset.x, soldiers, Alive(GameObject.Find("Plane")), Alive(GameObject.Find("Tank")),
			Alive(GameObject.FindGameObjectWithTag("Boss")), layers.Trim(), PlayerPrefs.GetInt(Common.audioKey),
			PlayerPrefs.GetInt(Common.rateKey), PlayerPrefs.GetInt(Common.gameOverCount));
	}

	// The name of the sprite that the Sound button on the open screen shows.
	static string SoundSprite() {
		Sprite sprite = GameObject.Find("Sound").GetComponent<Image>().sprite;
		return sprite ? sprite.name : "none";
	}

	static string Alive(GameObject o) {
		return o ? "alive at " + o.transform.position : "none";
	}
}
