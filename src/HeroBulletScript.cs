/*
 * A hero bullet: StartFromPoint places and launches it, and on touching a trigger it either
 * vanishes at once at boundary objects or deals 1 damage and plays a short explosion before being
 * destroyed.
 */
using UnityEngine;
using System.Collections;

public class HeroBulletScript : MonoBehaviour {
	public Animator animator;
	public Rigidbody2D rigid;
	Vector2 speed;
	public void StartFromPoint(Vector3 point, Vector2 speed, Vector3 scale, Vector3 rotate)
	{
		name = "Bullet";
		transform.rotation = Quaternion.Euler (rotate);
		transform.localScale = scale;
		transform.position = point;
		rigid.velocity = speed;
	}

	void OnTriggerEnter2D(Collider2D coll)
	{
		if (coll.gameObject.name == "Remove")
			Destroy (gameObject);
		if (coll.gameObject.name == "Open")
			Destroy (gameObject);
		if (coll.gameObject.name == "Top")
			Destroy (gameObject);
		if (coll.gameObject.name == "FollowBomb")
			StartCoroutine (Explosive ());
		if(coll.gameObject.tag == "Obs")
		{
			ObsScript script = coll.gameObject.GetComponent<ObsScript> ();
			script.Hit (1);
			StartCoroutine (Explosive ());
		}
		// The name check comes first and the tag checks are chained with else, so an object named
		// Plane is not also handled as Enemy or Tank; targets already dead are skipped and the
		// bullet flies on.
		if (coll.gameObject.name == "Plane") {
			PlaneScript script = coll.gameObject.GetComponent<PlaneScript> ();
			if (!script.isDie) {
				script.Hit (1);
				StartCoroutine (Explosive ());
			}
		} else if (coll.gameObject.tag == "Enemy") {
			EnemyScript script = coll.gameObject.GetComponent<EnemyScript> ();
			if (!script.isDie) {
				script.Hit (1);
				StartCoroutine (Explosive ());
			}
		} else if (coll.gameObject.tag == "Tank") {
			TankScript script = coll.gameObject.GetComponent<TankScript> ();
			if (!script.isDie) {
				script.Hit (1);
				StartCoroutine (Explosive ());
			}
		}
		if(coll.gameObject.tag == "Boss")
		{
			BossScript script = coll.gameObject.GetComponent<BossScript> ();
			script.Hit (1);
			StartCoroutine (Explosive ());
		}
		if (coll.gameObject.name == "obs")
			StartCoroutine (Explosive ());
	}

	IEnumerator Explosive()
	{
		animator.SetTrigger ("explosive");
		rigid.velocity = new Vector2 (0, 0);
		// Removing the collider at once stops further hits during the 0.2 second explosion.
		Destroy(GetComponent<Collider2D>());
		yield return new WaitForSeconds (0.2f);
		Destroy (gameObject);
	}
}
