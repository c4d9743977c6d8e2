/*
 * Moves this trigger onto the hero every frame and calls CheckCare on any enemy that enters it, so
 * enemies near the hero are notified.
 */
using UnityEngine;

public class CareCheckScript : MonoBehaviour {
	private GameObject hero;
	// Use this for initialization
	void Start () {
		hero = GameObject.FindGameObjectWithTag ("Hero");
	}
	
	// Update is called once per frame
	void Update () {
		transform.position = hero.transform.position;
	}

	void OnTriggerEnter2D(Collider2D coll){
		if (coll.gameObject.tag == "Enemy") {
			EnemyScript sc = coll.gameObject.GetComponent<EnemyScript>();
			sc.CheckCare();
		}
	}
}
