/*
 * Handles what enters scene trigger zones, with each zone's behaviour chosen by its object name:
 * the zone named Open wakes enemies and the boss and shows sprites, while the others remove
 * bullets, marked groups, enemies or the hero.
 */
using UnityEngine;

public class BGTriggerScript : MonoBehaviour {
	private bool open = false;

	// Use this for initialization
	void Start () {
		// Only the object named exactly Open runs in open mode; every other zone stays closed.
		if(name == "Open"){
			open = true;
		}
	}

	void OnTriggerEnter2D(Collider2D coll){
		if(coll.gameObject.tag == "Bullet"){
			Destroy(coll.gameObject);
		}

		if(!open && coll.gameObject.tag == "remove" && name != "Bottom" && name != "RemoveEnemy"){
			// Objects tagged remove are child markers, so their whole parent is destroyed.
			Destroy(coll.gameObject.transform.parent.gameObject);
		}

		if(!open && coll.gameObject.tag == "Enemy" && name == "Bottom"){
			Destroy (coll.gameObject);
		}

		if(coll.gameObject.tag == "Enemy" && name == "RemoveEnemy"){
			EnemyScript sc = coll.gameObject.GetComponent<EnemyScript>();
			// RemoveEnemy deletes only enemies that the Open zone has already woken; idle ones
			// pass through.
			if(sc.isActive){
				Destroy (coll.gameObject);
			}
		}

		if(open && coll.gameObject.tag == "open" && name != "Bottom"){
			SpriteRenderer sr = coll.gameObject.transform.parent.gameObject.GetComponent<SpriteRenderer>();
			sr.enabled = true;
		}
		if(open && coll.gameObject.tag == "Enemy" && name != "RemoveEnemy"){
			EnemyScript sc = coll.gameObject.GetComponent<EnemyScript>();
			sc.isActive = true;
		}
		if(open && coll.gameObject.tag == "Boss" && name != "RemoveEnemy"){
			BossScript sc = coll.gameObject.GetComponent<BossScript>();
			sc.isActive = true;
		}

		if(coll.gameObject.tag == "Hero" && name == "Bottom" && name != "RemoveEnemy"){
			HeroScript sc = coll.gameObject.GetComponent<HeroScript>();
			sc.DieBottom();
		}
	}
}
