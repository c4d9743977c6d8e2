/*
 * Controls enemy projectiles of several types. Each explodes after a delay set by its type when it
 * hits a living hero, and bombs also explode on the ground. Plane bombs fall straight down at a
 * fixed speed, while lobbed bombs get a launch velocity from BallisticVel. Anything that reaches
 * the Remove, Open or Top zones or hits a Rock is destroyed.
 */
using UnityEngine;
using System.Collections;

public class EnemyBulletScript : MonoBehaviour {
	public EnemyBulletType type;

	private Rigidbody2D rigid;
	private Vector2 centerMove;

	private bool isExplosive = false;
	// Use this for initialization
	void Start () {
		isExplosive = false;
	}

	void FixedUpdate(){
		// rigid is set only by StartFly or BombStart, so a plane bomb needs one of them called
		// before its first physics step; isExplosive ends the forced fall once it explodes.
		if(type == EnemyBulletType.BombPlane && isExplosive == false){
			rigid.velocity = new Vector2(0, -1.8f);
		}
	}

	void OnTriggerEnter2D(Collider2D coll){

		if(coll.gameObject.tag == "Hero"){
			HeroScript hero = coll.gameObject.GetComponent<HeroScript>();
			// A hero who is resetting or already dead is ignored, and the bullet passes through
			// without exploding.
			if (!hero.isReseting && !hero.isDie) {
				if (type == EnemyBulletType.Bomb) {
					StartCoroutine (MineExplosive (0.2f));
				}
				if (type == EnemyBulletType.GunBullet) {
					StartCoroutine (MineExplosive (0.1f));
				}
				if (type == EnemyBulletType.Bazooka) {
					StartCoroutine (MineExplosive (0.4f));
				}
				if(type == EnemyBulletType.BombSit){
					StartCoroutine (MineExplosive(0.2f));
				}
				if(type == EnemyBulletType.BombPlane){
					StartCoroutine (MineExplosive(0.4f));
				}
				if(type == EnemyBulletType.Tank){
					StartCoroutine (MineExplosive(0.4f));
				}
				//Làm Hero Die
				hero.Die ();
			}
		}

		if(coll.gameObject.name == "bottom"){
			if(type == EnemyBulletType.Bomb){
				StartCoroutine (MineExplosive(0.2f));
			}
			if(type == EnemyBulletType.BombPlane){
				StartCoroutine (MineExplosive(0.4f));
			}
		}
		//Remove BulletItem
		if (coll.gameObject.name == "Remove") {
			Destroy(gameObject);
		}
		
		if (coll.gameObject.name == "Open") {
			Destroy(gameObject);
		}
		if (coll.gameObject.name == "Top") {
			Destroy(gameObject);
		}
		if(coll.gameObject.tag == "Rock"){
			Destroy(gameObject);
		}
	}

	IEnumerator MineExplosive(float delay){
		isExplosive = true;
		GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
		GetComponent<Rigidbody2D>().isKinematic = true;
		GetComponent<Animator>().SetTrigger("explosive");
		yield return new WaitForSeconds(delay);
		Destroy (gameObject);
	}

	public void StartFly(Vector3 position, Vector2 speed, Vector3 scale, Vector3 rotate){
		rigid = GetComponent<Rigidbody2D> ();
		gameObject.transform.position = position; 
		GetComponent<Rigidbody2D> ().velocity = speed;
	}

	//Bomb Plane
	public void BombStart(Vector3 fromPoint, Vector3 toPoint, float angle){
		transform.position = fromPoint;
		
		rigid = GetComponent<Rigidbody2D>();
		if(rigid){
			// A NaN result leaves the body's velocity unchanged and skips the spin.
			Vector2 velocity = BallisticVel(toPoint, angle, rigid.gravityScale);

			if(!(float.IsNaN(velocity.x)) && !float.IsNaN(velocity.y))
			{
				rigid.velocity = velocity;
				rigid.AddTorque(200);
			}

		}
	}

	/// <summary>
	/// Solves the range formula for the launch speed at a fixed elevation angle. For example, a
	/// target 4 units away at equal height, 45 degrees and gravity magnitude 9.81 give v = sqrt(4 ×
	/// 9.81 / 1) ≈ 6.26 and a velocity of about (4.43, 4.43). When h / tan(a) is below -d, d turns
	/// negative and v becomes NaN.
	/// </summary>
	Vector2 BallisticVel(Vector3 target, float angle, float gravityScale){
		Vector3  dir = target - transform.position;  // get Target Direction
		float  h = dir.y;  // get height difference
		dir.y = 0;  // retain only the horizontal direction
		float  d = dir.magnitude;  // get horizontal distance
		
		float  a = angle * Mathf.Deg2Rad;  // Convert angle to radians
		dir.y = d * Mathf.Tan(a);  // set dir to the elevation angle
		d += h / Mathf.Tan(a);  // Correction for small height differences
		
		// Calculate the velocity magnitude
		float  g = Physics2D.gravity.magnitude;
		g *= gravityScale;
		float  v = Mathf.Sqrt(d * g / Mathf.Sin(2 * a));
		
		return v * dir.normalized;
	}
}
