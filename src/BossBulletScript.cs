/*
 * Drives the boss's projectiles. A bomb is thrown, lands and rolls left. A missile waits one
 * second, homes on the hero, and veers off-screen once the hero is dead. Both explode on contact
 * through MineExplosive, which stops the body, plays the explosive animation and destroys the
 * object after a delay. BossScript calls BombStart right after spawning, so Start only looks up
 * the Rigidbody2D if it is still unset.
 */
using UnityEngine;
using System.Collections;

public class BossBulletScript : MonoBehaviour {
	public BossBulletType type;

	private bool isGround = false;
	private Rigidbody2D rigid;

	//BOMB
	//Type missle
	private float timeCount = 0;
	private float offsetY;
	private Vector3 posOutScreen;
	private bool heroDie;
	// Use this for initialization
	void Start () {
		heroDie = false;
		timeCount = 0;
		if (!rigid) {
			rigid = GetComponent<Rigidbody2D>();
		}

		// Each missile gets its own vertical aim offset and a far down-left shift to use after the
		// hero dies, so missiles spread out instead of stacking.
		offsetY = UnityEngine.Random.Range (-0.45f, 0.45f);
		posOutScreen.x = UnityEngine.Random.Range (-20.0f, -10.0f);
		posOutScreen.y = UnityEngine.Random.Range (-20.0f, -10.0f);
		posOutScreen.z = transform.position.z;
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		// isGround is set in OnCollisionEnter2D only after landing while falling, and from then on
		// the bomb rolls left at 1.5 units per second.
		if (isGround && type == BossBulletType.Bomb) {
			rigid.velocity = new Vector2(-1.5f, 0f);			
		}
		//Tiến đến vị trí random của Hero

		if(type == BossBulletType.Missle){
			if(timeCount < 1){
				timeCount += Time.deltaTime;
			} else {
				GameObject hero = GameObject.FindGameObjectWithTag("Hero");
				Vector3 target = hero.transform.position;
				// heroDie latches: once the hero reports isDie, the missile keeps heading for the
				// shifted point even if the flag later clears.
				if(!heroDie){
					HeroScript sc = hero.GetComponent<HeroScript>();
					if(sc.isDie == true){
						heroDie = true;
					}
				}
				if(heroDie){
					target.x += posOutScreen.x;
					target.y += posOutScreen.y;
				}
				target.y += offsetY;
				float speed = 1.1f;
				Vector3 direction = target - transform.position;
				// Atan2 gives the angle toward the target, and the extra 180 degrees flips it, so
				// a target straight to the right gives 0 + 180 = 180.
				float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg + 180;
				rigid.MoveRotation(angle);

				//Move to target
				Vector3 nextPosition = Vector3.MoveTowards(transform.position,target,speed * Time.deltaTime);
				rigid.MovePosition(nextPosition);
			}

		}
	}

	void OnTriggerEnter2D(Collider2D coll){
		if(coll.gameObject.tag == "Hero"){
			if(type == BossBulletType.Bomb){
				StartCoroutine (MineExplosive(0.2f));
			}
			if(type == BossBulletType.Missle){
				StartCoroutine (MineExplosive(0.2f));
			}
			//Làm Hero Die
			HeroScript hero = coll.gameObject.GetComponent<HeroScript>();
			hero.Die();
		}
		if(coll.gameObject.name == "bottom" && type == BossBulletType.Missle ){
			StartCoroutine (MineExplosive(0.4f));
		}
		if(coll.gameObject.name == "bomb"){
			StartCoroutine (MineExplosive(0.2f));
			HeroBombScript bombScript = coll.gameObject.GetComponent<HeroBombScript>();
			bombScript.BombEX();
		}
		if(coll.gameObject.name == "Bullet" && type == BossBulletType.Missle){
			StartCoroutine (MineExplosive(0.2f));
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

	}

	void OnCollisionEnter2D(Collision2D coll){
		if(coll.gameObject.name == "bottom"){
			if (rigid.velocity.y < 0)
				isGround = true;
		}
		if (isGround) {
			rigid.velocity = new Vector2(rigid.velocity.x, 0f);
		}
	}

	IEnumerator MineExplosive(float delay){
		GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
		GetComponent<Rigidbody2D>().isKinematic = true;
		GetComponent<Animator>().SetTrigger("explosive");
		yield return new WaitForSeconds(delay);
		Destroy (gameObject);
	}

	public void BombStart(Vector3 position, Vector2 speed){
		transform.position = position;

		rigid = GetComponent<Rigidbody2D>();
		rigid.velocity = speed;
	}
}
