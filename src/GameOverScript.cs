/*
 * Game over buttons: both reset Time.timeScale to 1, undoing the freeze, before loading a scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOverScript : MonoBehaviour {

	public void ButtonHomeClicked()
	{
		Time.timeScale = 1;
		SceneManager.LoadScene ("MenuScene");
	}
	public void ButtonReplay()
	{
		Time.timeScale = 1;
		SceneManager.LoadScene ("GamePlayScene");
	}
}
