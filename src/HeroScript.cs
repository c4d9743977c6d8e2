/*
 * Controls the player character: Update reads the virtual axes and buttons, sets velocity, asks
 * the top and bottom body scripts for matching animations, and spawns bullets and bombs through
 * short coroutines. Collisions keep listGrounds and isGround in step, and KnifeCheckScript fills
 * listCollects with enemies close enough for a melee strike. Death runs Die, then Reset after 0.6
 * seconds, which either spends a life and drops the hero back in with a blinking invulnerable
 * spell or shows the game over screen. timeCountHit is shared by the red hit flash and that blink.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HeroScript : MonoBehaviour {
	/// <summary>
	/// Enemies in knife range, added and removed by KnifeCheckScript; index 0 is the one a fire
	/// press stabs.
	/// </summary>
	public List<GameObject> listCollects;
	/// <summary>
	/// Colliders the hero stands on; isGround is cleared only once this list empties.
	/// </summary>
	public List<GameObject> listGrounds;
	public bool isStart ;
	CameraScript cameraScript;
	HeroBottomScript bottomScript;
	HeroTopScript topScript;
	public GameObject topBody;
	public GameObject bottomBody;
	public GameObject bulletClone;
	public GameObject bomClone;
	public GameObject gunExplosive;
	/// <summary>
	/// -1 when idle; counts seconds of red flash while isReady, or frames of blinking while not.
	/// </summary>
	float timeCountHit;
	[System.NonSerialized]
	public bool isDie;
	[System.NonSerialized]
	public bool isReseting;
	bool isGround;
	public BoxCollider2D boxCheck;
	Rigidbody2D rigid;
	float deltaVertical = 0.6F;
	/// <summary>
	/// False during the blinking spell after a respawn; Die does nothing until it is true again.
	/// </summary>
	bool isReady = true;
	float jumpPower = 4.5F;
	float speedPower = 2F;
	Animator heroAnimator;
	// Use this for initialization
	void Start () {
		timeCountHit = -1;
		isReseting = false;
		rigid = GetComponent<Rigidbody2D> ();
		listCollects = new List<GameObject> ();
		listGrounds = new List<GameObject> ();
		topScript = topBody.GetComponent<HeroTopScript> ();
		bottomScript = bottomBody.GetComponent<HeroBottomScript> ();
		cameraScript = GameObject.Find ("Main Camera").GetComponent<CameraScript> ();
		heroAnimator = GetComponent<Animator> ();


	}
	
	// Update is called once per frame
	void Update () {
		// Destroyed objects compare equal to null; removing them keeps the counts and
		// listCollects[0] usable.
		listGrounds.RemoveAll (item => item == null);
		listCollects.RemoveAll (item => item == null);
		if (listCollects.Count > 0){
			// Only the first entry is checked each frame; once it is more than 0.8 units away it
			// stops being a knife target.
			if (Vector2.Distance (listCollects [0].transform.position, transform.position) > 0.8F)
			{
				listCollects [0].gameObject.GetComponent<EnemyScript> ().SetKnife (false);
				listCollects.RemoveAt (0);
			}
		}
		// The red flash from Hit lasts a little over 0.1 seconds of game time before UnHit turns
		// the sprites white again.
		if (timeCountHit != -1 && isReady) {
			timeCountHit += Time.deltaTime;
			if (timeCountHit > 0.1F) {
				UnHit ();
			}
		}
		// Keeps a hero moved by DieBottom from sliding sideways until a landing clears isReseting.
		if (isReseting) {
			rigid.velocity = new Vector2 (0, rigid.velocity.y);
		}
		if (isDie)
			return;
		// Catches landings the collision callback skipped, such as a ground collider touched while
		// still rising, once vertical speed settles to exactly zero.
		if (!isGround) {
			if (listGrounds.Count > 0) {
				if (rigid.velocity.y == 0) {
					isGround = true;
				}
			}
		}

		// Blink during invulnerability, counted in frames: at 10 the sprites turn white, at 20
		// half transparent, at 30 white again, and so on; once the count passes 200 the hero can
		// be hit and boxCheck comes back.
		if (!isReady) {
			timeCountHit ++;
			int count = (int)timeCountHit;
			if (count %20 == 0) {
				SetColor(new Color(1,1,1,0.5F));
			} else if (count % 10 == 0) {
				SetColor(Color.white);
			}
			if (timeCountHit > 200) {
				isReady = true;
				SetColor(Color.white);
				boxCheck.enabled = true;
				timeCountHit = -1;
			}
		}

		// Opening walk-in: the hero runs right through MoveRight with input ignored until x
		// reaches -2.7.
		if (!isStart) {
			Vector3 pos = transform.position;
			float standPosition = -2.7F;
			if (pos.x < standPosition) {
				pos = Vector3.MoveTowards (pos, new Vector3 (standPosition, pos.y, pos.x), 4 * Time.deltaTime);
				MoveRight ();
			} else {
				isStart = true;
			}
			return;
		}

		float axisX = CFInput.GetAxis ("Horizontal");
		float axisY = CFInput.GetAxis("Vertical");

		// Both axes inside a 0.1 dead zone means standing still; a vertical push of 0.6 or more
		// means crouch or look up instead of walking.
		if (Mathf.Abs (axisX) <= 0.1 && Mathf.Abs (axisY) <= 0.1) {
			NonMove ();
		} else {
			if (Mathf.Abs (axisY) < deltaVertical) {
				if (axisX > 0.1F) {
					MoveRight ();
				} else if (axisX < -0.1F) {
					MoveLeft ();
				} else {
					
				}
				heroAnimator.SetTrigger ("ide");
			} else {
				if (axisY < 0)
					SitIde ();
				else
					LookUp ();
				heroAnimator.SetTrigger ("sit");
			}
		}
		if (CFInput.GetButtonDown ("Jump")) {
			Jump ();
		}
		if (CFInput.GetButtonDown ("Fire")) {
			// Crouched or upward shots are chosen only on the ground; in the air every shot is
			// horizontal.
			HeroTopState stage = HeroTopState.Ide;
			if (isGround) {
				if (axisY < -deltaVertical) {
					stage = HeroTopState.SitIde;
				}
				if (axisY > deltaVertical) {
					stage = HeroTopState.LookUp;
				}
			}
			AnimationFire (stage);
		}
		if (CFInput.GetButtonDown ("Bomb")) {
			AnimationBomb (isGround && axisY < -deltaVertical);
		}
	}

	void MoveLeft()
	{
		// Stops 14 pixels from the left screen edge. Otherwise velocity changes only while rising,
		// still or grounded, so a falling hero keeps its horizontal speed. Scale x of 1 faces
		// left.
		if (Camera.main.WorldToScreenPoint (transform.position).x < 14F) {
			rigid.velocity = new Vector2 (0F, rigid.velocity.y);
			NonMove ();
		} else if( rigid.velocity.y >=0 || isGround) {
			rigid.velocity = new Vector2 (-speedPower, rigid.velocity.y);
			transform.localScale = new Vector3 (1F, 1F, 1F);
			AnimationRunning ();
		}
	}
	void MoveRight()
	{
		// The right limit is 4.4 units past the camera's maxOffset.x, or 1.1 units left of an
		// active Tank object, plus 14 pixels from the right screen edge; scale x of -1 faces
		// right.
		Vector3 position = Camera.main.WorldToScreenPoint (transform.position);

		GameObject tank = GameObject.Find ("Tank");
		float positionMax = cameraScript.maxOffset.x + 4.4F;
		if (tank && tank.GetComponent<TankScript> ().isActive) {
			positionMax = tank.transform.position.x - 1.1F;
		}
		if (position.x > Screen.width - 14F || transform.position.x > positionMax) {
			rigid.velocity = new Vector2 (0F, rigid.velocity.y);
			NonMove ();
		} else if (rigid.velocity.y >= 0 || isGround) {
			rigid.velocity = new Vector2 (speedPower, rigid.velocity.y);
			transform.localScale = new Vector3 (-1, 1, 1);
			AnimationRunning ();
		}
	}

	void SitIde()
	{
		if (isGround) {
			rigid.velocity = new Vector2 (0, rigid.velocity.y);
			bottomScript.SitIde ();
			topScript.SitIde ();
		}
	}
	void LookUp()
	{
		if (isGround) {
			rigid.velocity = new Vector2 (0, rigid.velocity.y);
			bottomScript.Ide ();
			topScript.LookUp ();
		}
	}
	void NonMove()
	{
		rigid.velocity = new Vector2 (0, rigid.velocity.y);
		// On the ground both velocity parts are zeroed, so the idle animations run; in the air
		// only horizontal motion stops.
		if (isGround) {
			rigid.velocity = new Vector2 (0.0F, 0.0F);
		}
		if (isGround) {
			if (rigid.velocity.y == 0) {
				bottomScript.Ide ();
				topScript.Ide ();
			}
		}
	}
	void AnimationRunning()
	{
		if (isGround) {
			bottomScript.Run ();
			topScript.Run ();
		}
	}
	void Jump()
	{
		// Clearing isGround at once means a second jump press does nothing until a landing sets it
		// again.
		if (isGround) {
			isGround = false;
			rigid.velocity = new Vector2 (rigid.velocity.x, jumpPower);
			bottomScript.Jump ();
			topScript.Jump ();
		}
	}
	void AnimationFire(HeroTopState stage)
	{
		// An enemy in knife range turns a fire press into a 10 damage melee hit instead of a shot.
		if (listCollects.Count > 0) {
			topScript.Knife ();
			EnemyScript script = listCollects [0].GetComponent<EnemyScript> ();
			script.Hit (10);
			listCollects.RemoveAt (0);
		} else {
			topScript.Fire (stage);
			StartCoroutine (Fire(stage));
		}
	}
	void AnimationBomb(bool sit)
	{
		// The throw animation plays even with no bombs left; a bomb is spent and spawned only when
		// the count is above 0.
		topScript.Bomb (sit);
		if (Common.GetBomb () > 0) {
			Common.SetBomb (Common.GetBomb () - 1);
			StartCoroutine (Bomb (sit));
		}
	}

	IEnumerator Fire(HeroTopState stage)
	{
		// The bullet appears 0.2 seconds after the fire animation starts.
		yield return new WaitForSeconds (0.2F);
		gunExplosive.GetComponent<Animator> ().SetTrigger ("gun");
		GameObject gm = Instantiate (bulletClone);

		if (stage != HeroTopState.LookUp) {
			float deltatX = 0.6f;
			float deltatY = 0.212f;
			if (stage == HeroTopState.SitIde) {
				deltatX = 0.7f;
				deltatY = 0.05f;
			}
			gunExplosive.transform.localPosition = new Vector3 (-Mathf.Abs (deltatX), deltatY, gunExplosive.transform.localPosition.z);
			gunExplosive.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 0));

			// -localScale.x is the facing sign: facing right (scale -1) puts the bullet 0.6 units
			// to the right (0.7 when crouched) and sends it right at speed 4.
			Vector3 point = new Vector3 (transform.position.x + -transform.localScale.x * deltatX,
				transform.position.y + deltatY, gm.transform.position.z);
			HeroBulletScript script = gm.GetComponent<HeroBulletScript> ();
			Vector3 scale = new Vector3 (-transform.localScale.x, 1, 1);
			script.StartFromPoint (point, new Vector2 (-transform.localScale.x * 4, 0), scale, new Vector3 (0, 0, 0));
		} else if (stage == HeroTopState.LookUp) {
			float deltatX = 0f;
			float deltatY = 0.8f;
			gunExplosive.transform.localPosition = new Vector3 (-Mathf.Abs (deltatX), deltatY, gunExplosive.transform.localPosition.z);
			gunExplosive.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, -90));

			Vector3 point = new Vector3 (transform.position.x + deltatX,
				              transform.position.y + deltatY, gm.transform.position.z);
			HeroBulletScript script = gm.GetComponent<HeroBulletScript> ();
			Vector3 scale = new Vector3 (1, 1, 1);
			// Upward shots start 0.8 units above the hero, move up at 3 and are turned 90 degrees.
			script.StartFromPoint (point, new Vector2 (0, 3), scale, new Vector3 (0, 0, 90));
		}
	}

	IEnumerator Bomb(bool sit)
	{
		yield return new WaitForSeconds (0.04F);

		GameObject gm = Instantiate (bomClone);

		float deltaX = 0;
		float deltaY = 0.207F;
		Vector3 point = new Vector3 (transform.position.x + deltaX,
			            transform.position.y + deltaY, gm.transform.position.z);
		// Facing right gives (5, 4), an arc forward and up; a crouched throw starts 0.4 lower.
		Vector2 speed = new Vector2 (- transform.localScale.x*5, 4);
		if (sit)
			point.y -= 0.4F;
	
		HeroBombScript script = gm.GetComponent<HeroBombScript> ();
		script.StartFromPoint (point, speed);
	}

	void OnCollisionEnter2D(Collision2D coll)
	{
		// A contact counts as ground only when the hero is not moving up, so bumping a platform
		// from below does not land.
		if(coll.gameObject.name =="bottom"||coll.gameObject.name=="bottom_top"){
			if (rigid.velocity.y <= 0.001F) {
				listGrounds.Add (coll.gameObject);
				isGround = true;
			}
		}
		if(coll.gameObject.tag =="Obs"){
			if (rigid.velocity.y <= 0.01F) {
				listGrounds.Add (coll.gameObject);
				isGround = true;
			}
		}
		if(coll.gameObject.name =="obs"){
			if (rigid.velocity.y <= 0.01F) {
				listGrounds.Add (coll.gameObject);
				isGround = true;
			}
		}

		// Landing ends the DieBottom slide lock and removes leftover vertical speed.
		if (isGround) {
			isReseting = false;
			rigid.velocity = new Vector2 (rigid.velocity.x, 0);
		}
	}

	void OnCollisionExit2D(Collision2D coll)
	{
		// Remove drops one matching entry; grounded ends when the list is empty.
		listGrounds.Remove (coll.gameObject);
		if (listGrounds.Count == 0)
			isGround = false;
	}


	void OnTriggerEnter2D(Collider2D coll)
	{
		if (coll.gameObject.name == "Bottom") {
			
		}
	}

	public void DieBottom()
	{
		isDie = true;
		isReseting = true;
		// Forced true so Die runs even during the blinking spell.
		isReady = true;
		Vector3 position = transform.position;

		// Moves the hero to the nearest child named bottom to its right among Background-tagged
		// objects, within 1000 units, keeping y; if none is found the position stays. Example:
		// hero at x 3 with bottoms at 2, 5 and 8 moves to 5.
		GameObject[] gmRoots = GameObject.FindGameObjectsWithTag ("Background");
		float nearestDistance = 1000F;
		for(int i = 0; i < gmRoots.Length; i ++)
		{
			GameObject gmRoot = gmRoots[i];
			for(int j = 0; j < gmRoot.transform.childCount; j ++)
			{
				GameObject bottomObj = gmRoot.transform.GetChild (j).gameObject;
				if (bottomObj.name == "bottom") {
					if (bottomObj.transform.position.x > transform.position.x) {
						float distance = bottomObj.transform.position.x - transform.position.x;
						if (distance > 0 && distance < nearestDistance) {
							position.x = bottomObj.transform.position.x;
							nearestDistance = distance;
						}
					}
				}
			}
		}
		transform.position = position;
		Die ();
	}
	public void Die()
	{
		// Ignored while invulnerable after a respawn.
		if (!isReady)
			return;
		
		foreach (GameObject gm in listCollects) {
			gm.GetComponent<EnemyScript> ().SetKnife (false);
		}
		GetComponent<AudioSource> ().Play ();
		rigid.velocity = new Vector2 (0, 0);
		// boxCheck stays off until the blink after respawn finishes.
		boxCheck.enabled = false;
		Hit ();
		bottomScript.Die ();
		topScript.Die ();
		StartCoroutine (Reset (0.6F));
		// Cleared only after the knife targets were released above.
		listCollects.Clear ();
		listGrounds.Clear ();
	}
	public void Hit()
	{
		SetColor (Color.red);
		timeCountHit = 0;
		isDie = true;
	}

	void UnHit()
	{
		SetColor (Color.white);
		timeCountHit = -1;
	}
	IEnumerator  Reset(float delay)
	{
		yield return new WaitForSeconds (delay);
		// With lives left, one is spent, bombs reset to 10, the body reappears 5 units higher
		// falling at 4, and the frame-counted blink starts; with none left the game over screen is
		// shown.
		if (Common.GetHeath () > 0) {
			Common.SetHeath (Common.GetHeath () - 1);
			Common.SetBomb (10);

			isReady = false;
			timeCountHit = 0;
			isDie = false;
			topScript.Reset ();
			bottomScript.Reset ();
			isGround = false;
			Vector3 pos = transform.position;
			pos.y += 5f;
			transform.position = pos;
			rigid.velocity = new Vector2 (0, -4f);
		} else {
			GameObject
			.Find ("Canvas").GetComponent<CanvasScript> ().ShowGameOver ();
		}
	}

	void SetColor(Color color)
	{
		topBody.GetComponent<SpriteRenderer> ().color = color;
		bottomBody.GetComponent<SpriteRenderer> ().color = color;
	}
}
