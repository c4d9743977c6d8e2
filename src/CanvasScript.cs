/*
 * HUD controller: shows the health and bomb counts, opens the pause layer from the Pause button or
 * Escape by freezing time and hiding the controls, and shows the game over layer.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasScript : MonoBehaviour {
	public GameObject control;
	public GameObject pauseLayer;
	public GameObject gameOverLayer;
	public GameObject rateLayer;
	public Text textHeath;
	public Text textBomb;
	// Use this for initialization
	void Start () {
		gameOverLayer.SetActive (false);
		pauseLayer.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {
		if (control.activeSelf) {
		    if (CFInput.GetButtonDown ("Pause") || Input.GetKeyDown(KeyCode.Escape)) {
				Time.timeScale = 0;
				pauseLayer.SetActive (true);
				control.SetActive (false);
			}
		}
	}
	void FixedUpdate()
	{
		textHeath.text = "x " + Common.GetHeath ();
		textBomb.text = "x " + Common.GetBomb ();
		// FixedUpdate halts at timeScale 0, so the controls return only after a layer restores
		// time and is hidden.
		if (!pauseLayer.activeSelf && !gameOverLayer.activeSelf) {
			control.SetActive (true);
		}
	}

	public void ShowGameOver()
	{
		Time.timeScale = 0;
		gameOverLayer.SetActive (true);
		int gameOverCount = PlayerPrefs.GetInt (Common.gameOverCount);
		gameOverCount++;
		PlayerPrefs.SetInt (Common.gameOverCount, gameOverCount);

		// Example: a fourth game over stores 4, which is even, so the rate layer shows unless
		// rateKey is already set.
		if (gameOverCount % 2 == 0 && PlayerPrefs.GetInt (Common.rateKey) == 0) {
			rateLayer.SetActive (true);
		}
	}
}
