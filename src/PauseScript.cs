/*
 * Pause layer buttons: the same sound toggle as the main menu, plus home and continue, each
 * restoring the Time.timeScale of 1 that CanvasScript froze.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class PauseScript : MonoBehaviour {
	public Button buttonSound;
	public Sprite spSoundOn;
	public Sprite spSoundOff;
	// Use this for initialization
	void Start () {
		LoadSound ();
	}

	public void ButtonSoundClicked()
	{
		ChangeSound ();
		LoadSound ();
		Common.ChangeAudioVolume ();
	}
	public void ButtonHomeClicked()
	{
		Time.timeScale = 1;
		SceneManager.LoadScene ("MenuScene");
	}
	public void ButtonContinueClicked()
	{
		Time.timeScale = 1;
		// Hiding this layer lets CanvasScript bring the controls back on its next physics step.
		gameObject.SetActive (false);
	}

	void ChangeSound()
	{
		// A missing key reads 0, shown as sound on; toggling flips between 0 and 1.
		int sound = PlayerPrefs.GetInt (Common.audioKey);
		if (sound == 0)
			sound = 1;
		else
			sound = 0;
		PlayerPrefs.SetInt (Common.audioKey, sound);
	}
	void LoadSound()
	{
		int sound = PlayerPrefs.GetInt (Common.audioKey);
		Image image = buttonSound.GetComponent<Image> ();
		if (sound == 0) {
			image.sprite = spSoundOn;
		} else {
			image.sprite = spSoundOff;
		}

	}
}
