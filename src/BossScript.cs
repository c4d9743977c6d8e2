/*
 * Runs the boss once a trigger sets isActive. It wanders sideways to random points near the
 * camera. After a random interval, 3 to 10 seconds by default, it fires either one bomb or a
 * volley of four missiles. FixedUpdate pauses the timer and movement while a shooting animation
 * plays. Hit briefly tints the sprite red. Projectiles come from the listGunEX muzzle objects and
 * are launched through BossBulletScript.BombStart.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BossScript : MonoBehaviour {
	public bool isActive = false;
	private float timeCount = 0;
	public float timeRandomRangeMin = 3.0f;
	public float timeRandomRangeMax = 10.0f;
	public float randomTimeChangeStage;

	private Vector3 randomMoveTo;

	public GameObject bombClone;
	public GameObject missleClone;

	public List<GameObject> listGunEX;

	public SpriteRenderer spriteRenderer;
	private Animator spriteAnimator;
	private GameObject mainCamera;
	private Rigidbody2D rigid2d;

	//Level
	private int level = 1;

	bool isRunning = false;

	//Hit
	private float timeCountHit;
	// Use this for initialization
	void Start () {
		rigid2d = GetComponent<Rigidbody2D> ();
		mainCamera = GameObject.Find("Main Camera");
		RandomTimeChangeStage ();
		spriteAnimator = spriteRenderer.GetComponent<Animator> ();
		// The retarget coroutine starts here, so new destinations keep being picked even while the
		// boss is inactive.
		StartCoroutine (RandomNewMoveTo (0));
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		if (!isActive) {
			return;
		}

		//Hit
		if (timeCountHit != -1) {			
			timeCountHit += Time.deltaTime;
			if(timeCountHit > 0.1f){
				UnHit();
			}
		}

		//Check
		AnimatorStateInfo stateInfo = spriteAnimator.GetCurrentAnimatorStateInfo (0);
		if (stateInfo.IsName ("BossSPBombShooting") || stateInfo.IsName ("BossSPMissleShooting")) {
			return;
		}

		timeCount += Time.deltaTime;
		if (timeCount >= randomTimeChangeStage) {
			NextStage();
			RandomTimeChangeStage();
			timeCount = 0;
		} else {
			Move ();
		}
	}

	void Move(){
		AnimatorStateInfo stateInfo = spriteAnimator.GetCurrentAnimatorStateInfo (0);
		float offsetX = randomMoveTo.x - transform.position.x;
		float speed = 1f;
		// Within 0.2 units of the target the boss stops; otherwise it moves toward it at a fixed 1
		// unit per second and keeps its vertical velocity.
		if(Mathf.Abs(offsetX) < 0.2f){
			offsetX = 0f;
			rigid2d.velocity = new Vector2 (0f, rigid2d.velocity.y);
		} else {
			rigid2d.velocity = new Vector2 (offsetX < 0? - speed: speed, rigid2d.velocity.y);
		}
		if (!isRunning && !stateInfo.IsName("Run") && offsetX != 0) {
			isRunning = true;
			spriteAnimator.SetTrigger("run");
		} else if(!stateInfo.IsName("tankide") && offsetX == 0){
			isRunning = false;
			spriteAnimator.SetTrigger("ide");
		}
	}

	IEnumerator RandomNewMoveTo(float delay){
		yield return new WaitForSeconds(delay);
		float cameraPosX = mainCamera.transform.position.x;
		randomMoveTo.x = UnityEngine.Random.Range (cameraPosX, cameraPosX + 4.2f);

		// Each run schedules the next one, so every 5 to 16 seconds the boss gets a new
		// destination within 4.2 units to the right of the camera.
		StartCoroutine (RandomNewMoveTo (UnityEngine.Random.Range (5.0f, 16.0f)));
	}
	void NextStage(){
		if (level == 1) {
			
			float roll = UnityEngine.Random.Range(0, 3.0f);
			// The roll is uniform over 0 to 3, so a bomb is chosen about two times in three and
			// missiles otherwise.
			if(roll >= 1f){
				Bomb ();
			} else {
				Rocket ();
			}
		}
	}
	void RandomTimeChangeStage(){
		randomTimeChangeStage 	= UnityEngine.Random.Range (timeRandomRangeMin, timeRandomRangeMax);
	}
	void Bomb(){
		spriteAnimator.SetTrigger ("shooting");
		StartCoroutine (FireBomb (0.125f, new Vector2 (-1f, 2f)));
	}
	void Rocket(){
		spriteAnimator.SetTrigger ("missle");
		// Missiles leave muzzles 1 to 4 at 0.1-second steps, each with a slower start speed, so
		// listGunEX needs at least five entries.
		StartCoroutine(FollowBomb(1, new Vector2(-1.5f, 0), 1));
		StartCoroutine(FollowBomb(1.1f, new Vector2(-1.25f, 0f), 2));
		StartCoroutine(FollowBomb(1.2f, new Vector2(-1f, 0), 3));
		StartCoroutine(FollowBomb(1.3f, new Vector2(-0.75f, 0), 4));
	}
	IEnumerator FireBomb(float delay, Vector2 speed){
		yield return new WaitForSeconds(delay);
		var gunEX = listGunEX[0];
		gunEX.GetComponent<Animator>().SetTrigger("gun");

		var gm = Instantiate(bombClone);
		gm.name = "BossBomb";
		BossBulletScript sc = gm.GetComponent<BossBulletScript>();
		sc.BombStart(gunEX.transform.position, speed);
	}
	IEnumerator FollowBomb(float delay, Vector2 speed, int index){
		yield return new WaitForSeconds(delay);
		var gunEX = listGunEX[index];
		gunEX.GetComponent<Animator>().SetTrigger("gun");
		
		var gm = Instantiate(missleClone);
		BossBulletScript sc = gm.GetComponent<BossBulletScript>();
		gm.name = "FollowBomb";
		sc.BombStart(gunEX.transform.position, speed);
	}
	public void Hit(int number){
		spriteRenderer.color = Color.red;
		timeCountHit = 0;
	}

	void UnHit(){
		spriteRenderer.color = Color.white;
		timeCountHit = -1;
	}
}
