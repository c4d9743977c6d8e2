/*
 * Rate prompt: either button sets rateKey to 1, so it won't reappear, then removes itself.
 */
using UnityEngine;

public class RatePannelScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}


	public void ButtonClicked(bool openRate)
	{
		if (openRate) {
			Common.OpenRate ();
		}
		PlayerPrefs.SetInt (Common.rateKey, 1);
		Destroy (gameObject);
	}
}
