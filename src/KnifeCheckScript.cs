/*
 * Carries a trigger area along with the hero, mirrored by its scale, and reports enemies inside it
 * to HeroScript.listCollects, flagging each with SetKnife.
 */
using UnityEngine;

public class KnifeCheckScript : MonoBehaviour {
	HeroScript heroScript;
	GameObject hero;
	// Use this for initialization
	void Start () {
		hero = GameObject.FindGameObjectWithTag ("Hero");
		heroScript = hero.GetComponent<HeroScript> ();
	}

	void FixedUpdate()
	{
		transform.position = hero.transform.position;
		transform.localScale = hero.transform.localScale;
	}
	void OnTriggerEnter2D(Collider2D coll)
	{
		if (coll.gameObject.tag == "Enemy") {
			// Objects named Tank are never melee targets.
			if (coll.gameObject.name != "Tank") {
				heroScript.listCollects.Add (coll.gameObject);
				coll.gameObject.GetComponent<EnemyScript> ().SetKnife (true);
			}
		}
	}
	void OnTriggerExit2D(Collider2D coll)
	{
		if (coll.gameObject.tag == "Enemy") {
			heroScript.listCollects.Remove (coll.gameObject);
			coll.gameObject.GetComponent<EnemyScript> ().SetKnife (false);
		}
	}
}
