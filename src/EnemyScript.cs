/*
 * Drives one enemy. After a random interval it turns to the hero and attacks with a weapon picked
 * from listTypeRandoms; between attacks it walks toward a random x near the camera. It only acts
 * while it is active and alive, the hero has started, and its care check has passed. Each attack
 * sets an animator trigger, and after a delay Fire spawns the prefab at the index of the current
 * EnemyType. Hit adds up damage and marks the enemy dead, but Die runs from UnHit once the red
 * flash ends. Trigger zones set ground, forced-jump and hide flags, and CheckCare lets an alerted
 * enemy wake its isCare siblings.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyScript : MonoBehaviour
{

    public List<AudioClip> listSounds = new List<AudioClip>();

    public bool isActive;

    /// <summary>
    /// IsChecked returns true when neither isCare nor isCheckCare is set, so ordinary enemies act
    /// at once. Otherwise the enemy idles in FixedUpdate until SetChecked(true) is called, either
    /// by AnimationCare or by EnemyGroupScript for dropped soldiers.
    /// </summary>
    [System.Serializable]
    public struct CareCheck
    {
        public bool isCare;
        public bool isCheckCare;
        private bool isChecked;
        public void SetChecked(bool ch)
        {
            isChecked = ch;
        }

        public bool IsChecked()
        {
            if (!isCare && !isCheckCare)
            {
                return true;
            } else
            {
                return this.isChecked;
            }
        }
    }

    public CareCheck careCheck;

    public string startAnimation = "ide";

    /// <summary>
    /// Damage needed to kill, compared with the running bulletCount. With the default of 1 a single
    /// hit kills, and a bomb's Hit(3) kills any value up to 3.
    /// </summary>
    public int hearth = 1;

    /// <summary>
    /// Lower and upper bounds, in seconds, of the random wait between attacks that
    /// RandomTimeChangeStage draws.
    /// </summary>
    public float timeRandomRangeMin = 3f;

    public float timeRandomRangeMax = 10f;

    private float randomTimeChangeStage;

    [System.NonSerialized]
    public EnemyType type;

    [System.NonSerialized]
    public EnemyStageType stage;

    public List<EnemyType> listTypeRandoms = new List<EnemyType>();

    public List<GameObject> bulletClones = new List<GameObject>();

    public GameObject gunExplosive;

    public GameObject enemySprite;

    public SpriteRenderer  spriteRenderer;

    public float gunExplosiveScale = 1f;

    private int bulletCount = 0;

    /// <summary>
    /// -1 means no hit flash is running. Hit sets it to 0 and FixedUpdate counts it up until UnHit
    /// after 0.1 s. It starts at 0, so UnHit also runs once shortly after spawn.
    /// </summary>
    private float timeCountHit;

    [System.NonSerialized]
    public bool isDie;

    private bool isKnife = false;

    public bool move;

    /// <summary>
    /// Wander target; only x is used by Move, and RandomNewMoveTo rerolls it.
    /// </summary>
    public Vector3 randomMoveTo;

    private float timeCount;

    private bool isGround;

    private bool isRunSlow;

    private bool isForceJump;

    /// <summary>
    /// Together with timeCountLastPosX this detects a stuck enemy: x unchanged across physics steps
    /// for more than 2 s forces a jump.
    /// </summary>
    private float lastPosX;

    private float timeCountLastPosX;

    private Transform hero;

    private HeroScript heroScript;
    private Animator spriteAnimator;
    private Animator gunExplosiveAnimator;
    private Rigidbody2D rigid2d;
    private GameObject mainCamera;
    private bool canHide;
    private bool isHide;

    // Start is called before the first frame update
    void Start()
    {
        rigid2d = GetComponent<Rigidbody2D>();
        this.stage = EnemyStageType.Ide;
        this.isDie = false;
        this.isKnife = false;
        this.canHide = false;
        this.isHide = false;
        this.timeCount = 0;
        this.mainCamera = GameObject.Find("Main Camera");
        randomMoveTo = this.transform.position;
        this.spriteAnimator = this.enemySprite.GetComponent<Animator>();
        this.hero = GameObject.FindGameObjectWithTag("Hero").transform;
        this.heroScript = this.hero.GetComponent<HeroScript>();
        this.gunExplosiveAnimator = this.gunExplosive.GetComponent<Animator>();
        RandomTimeChangeStage();
        // Starts the wander chain right away; each run of RandomNewMoveTo schedules the next one
        // unless the enemy chooses to hide.
        StartCoroutine(RandomNewMoveTo(0));
        this.isGround = true;
        if (startAnimation.Length > 0)
        {
            this.spriteAnimator.SetTrigger(startAnimation);
        }
    }

    private void FixedUpdate()
    {
        // The flash timer runs before the early returns, so an enemy marked dead or inactive still
        // reaches UnHit and therefore Die.
        if (timeCountHit != -1)
        {
            timeCountHit += Time.deltaTime;
            if (timeCountHit > 0.1f)
            {
                UnHit();
            }
        }
        if (!isActive)
        {
            return;
        }
        if (isDie || !heroScript.isStart)
        {
            return;
        }
        if (!careCheck.IsChecked())
        {
            return;
        }
        AnimatorStateInfo animatorStateInfo = this.spriteAnimator.GetCurrentAnimatorStateInfo(0);
        // While any attack or scare animation is playing, the enemy reports stage Fire and skips
        // timers and movement, so it doesn't walk mid-attack.
        if (
            animatorStateInfo.IsName("ShotGun")
            || animatorStateInfo.IsName("Bazooka")
            || animatorStateInfo.IsName("BazookaSit")
            || animatorStateInfo.IsName("Bomb")
            || animatorStateInfo.IsName("Knife")
            || animatorStateInfo.IsName("SitBomb")
            || animatorStateInfo.IsName("Ak")
            || animatorStateInfo.IsName("AkSit")
            || animatorStateInfo.IsName("Scare")
        )
        {
            this.stage = EnemyStageType.Fire;
            return;
        }
        // If the enemy should be hidden but the animator has returned to idle, the hide trigger is
        // sent again.
        if (animatorStateInfo.IsName("Ide") && !animatorStateInfo.IsName("Hide") && isHide)
        {
            spriteAnimator.SetTrigger("hide");
        }
        if (animatorStateInfo.IsName("Hide"))
        {
            this.transform.localScale = new Vector3(1, 1, 1);
        }
        this.timeCount += Time.deltaTime;
        // Attacks happen only within 4.5 units of the camera's x. With the camera at 10, an enemy
        // at 15 is outside 5.5–14.5 and skips its turn. The timer resets either way, so it waits a
        // full new interval before trying again.
        if (this.timeCount >= randomTimeChangeStage)
        {
            float camPosX = mainCamera.transform.position.x;
            float posX = transform.position.x;
            if (posX > camPosX - 4.5f && posX < camPosX + 4.5f)
            {
                NextStage();
                RandomTimeChangeStage();
            }
            this.timeCount = 0;
        } else
        {
            if (move)
            {
                // While airborne Move is skipped until a ground trigger sets isGround again. While
                // rising, the enemy drifts 1 unit/s in its facing direction, and a scale of -1
                // means facing right.
                if (!isGround)
                {
                    if (rigid2d.velocity.y >= 0)
                    {
                        Vector2 velocity = rigid2d.velocity;
                        velocity.x = transform.localScale.x == -1 ? 1 : -1;
                        rigid2d.velocity = velocity;
                    }
                    return;
                }
                Move();
                lastPosX = transform.position.x;
            }
        }
    }

    /// <summary>
    /// After the delay, an enemy inside a CanHide zone hides with a 1 in 4 chance. In that case no
    /// new run is scheduled, so it stays hidden. Otherwise it picks a target x within 5.5 units of
    /// the camera, chooses slow or fast running, and schedules itself again in 5–16 s.
    /// </summary>
    IEnumerator RandomNewMoveTo(float delay)
    {
        yield return new WaitForSeconds(delay);
        bool randomHide = false;
        if (this.canHide)
        {
            int random = UnityEngine.Random.Range(0, 4);
            if (random == 3)
            {
                this.spriteAnimator.SetTrigger("hide");
                this.isHide = true;
                randomHide = true;
            }
        }
        if (!randomHide)
        {
            this.isHide = false;
            float cameraPosX = this.mainCamera.transform.position.x;
            this.randomMoveTo.x = UnityEngine.Random.Range(cameraPosX - 5.5f, cameraPosX + 5.5f);
            this.randomMoveTo.z = -4.1f;
            isRunSlow = UnityEngine.Random.Range(0, 2) == 0;
            StartCoroutine(RandomNewMoveTo(UnityEngine.Random.Range(5f, 16f)));
        }
    }

    private void Move()
    {
        if (isHide)
        {
            return;
        }
        // The stuck timer only accumulates; it isn't reset when the enemy moves, so short stalls
        // add up toward the 2 s limit.
        if (lastPosX == transform.position.x)
        {
            timeCountLastPosX += Time.deltaTime;
            if (timeCountLastPosX > 2)
            {
                this.isForceJump = true;
                this.timeCountLastPosX = 0;
            }
        }
        AnimatorStateInfo animatorStateInfo = this.spriteAnimator.GetCurrentAnimatorStateInfo(0);
        // Besides forced jumps, a roll of 43 out of 0–999 gives a 1 in 1000 chance of a random
        // jump on each grounded physics step.
        int randomJump = UnityEngine.Random.Range(0, 1000);
        if (isForceJump || randomJump == 43)
        {
            this.Jump();
            this.spriteAnimator.SetTrigger("run");
            this.stage = EnemyStageType.Run;
            return;
        }
        float direction = randomMoveTo.x - this.transform.position.x;
        float runSpeed = isRunSlow ? 1 : 2;
        // Within 0.2 units of the target the enemy stops horizontally. Otherwise it faces the
        // target, with scale 1 when the target is to the left, and runs at 1 or 2 units/s, keeping
        // its vertical velocity.
        if (Mathf.Abs(direction) < 0.2f)
        {
            direction = 0;
            rigid2d.velocity = new Vector2(0, rigid2d.velocity.y);
        } else
        {
            this.transform.localScale = new Vector3(randomMoveTo.x < this.transform.position.x ? 1 : -1, 1, 1);
            rigid2d.velocity = new Vector2(direction < 0 ? -runSpeed : runSpeed, rigid2d.velocity.y);
        }
        // Animation triggers are sent only when the state actually changes, so they aren't queued
        // again on every step.
        if (this.stage != EnemyStageType.Run && !animatorStateInfo.IsName(EnemyStageType.Run.ToString()) && !animatorStateInfo.IsName("Run_Slow") && direction != 0)
        {
            this.stage = EnemyStageType.Run;
            if (isRunSlow)
            {
                spriteAnimator.SetTrigger("run_slow");
            } else
            {
                spriteAnimator.SetTrigger("run");
            }
        } else if (!animatorStateInfo.IsName(EnemyStageType.Ide.ToString()) && direction == 0)
        {
            this.stage = EnemyStageType.Ide;
            this.spriteAnimator.SetTrigger("ide");
        }
    }

    /// <summary>
    /// Jumps in the facing direction (scale 1 gives -2 on x) with 4.5 upward. The jump also clears
    /// isGround, which hands control to the airborne branch of FixedUpdate.
    /// </summary>
    private void Jump()
    {
        this.isGround = false;
        this.isForceJump = false;
        Vector2 velocity = new Vector2(transform.localScale.x == 1 ? -2 : 2, 4.5f);
        rigid2d.velocity = velocity;
    }

    private void Hide() {
        
    }

    /// <summary>
    /// Always turns to face the hero first. A knife enemy always stabs. A Tank-typed enemy keeps
    /// its type, while others draw at random from listTypeRandoms. Each weapon method positions
    /// gunExplosive as the muzzle for that pose.
    /// </summary>
    private void NextStage()
    {
        this.RotateToHero();
        if (this.isKnife)
        {
            this.Knife();
            return;
        }
        if (this.type != EnemyType.Tank)
        {
            int randomIndex = UnityEngine.Random.Range(0, this.listTypeRandoms.Count);
            this.type = this.listTypeRandoms[randomIndex];
        }
        if (this.type == EnemyType.ShotGun)
        {
            this.ShotGunFire();
        }
        if (this.type == EnemyType.Ak)
        {
            this.Ak();
        }
        if (this.type == EnemyType.Bazooka)
        {
            this.Bazooka();
        }
        if (this.type == EnemyType.Bomb)
        {
            this.Bomb();
        }
        if (this.type == EnemyType.BombSit)
        {
            this.SitBomb();
        }
        if (this.type == EnemyType.Tank)
        {
            this.Tank();
        }
    }

    private void RandomTimeChangeStage()
    {
        randomTimeChangeStage = UnityEngine.Random.Range(timeRandomRangeMin, timeRandomRangeMax);
    }

    private void ShotGunFire()
    {
        gunExplosive.transform.localPosition = new Vector3(-0.518f, 0.258f, -0.1f);
        this.spriteAnimator.SetTrigger("shotgun");
        // The bullet moves at 4 units/s in the facing direction: -localScale.x * 4 gives -4 when
        // facing left.
        StartCoroutine(this.Fire(0.5f, new Vector2(-transform.localScale.x * 4, 0), true));
    }

    /// <summary>
    /// Picks the crouched pose with a 1 in 3 chance (tempStage 0), but only on the ground; in the
    /// air it always stands. The crouched shot fires after 1.1 s instead of 0.1 s.
    /// </summary>
    private void Bazooka()
    {
        int tempStage = UnityEngine.Random.Range(0, 3);
        if (!isGround)
        {
            tempStage = 1;
        }
        float delay = 0.1f;
        if (tempStage != 0)
        {
            gunExplosive.transform.localPosition = new Vector3(-0.682f, 0.19f, -0.1f);
            this.spriteAnimator.SetTrigger("bazooka");
        } else
        {
            gunExplosive.transform.localPosition = new Vector3(-0.682f, -0.157f, -0.1f);
            delay = 1.1f;
            this.spriteAnimator.SetTrigger("bazookasit");
        }
        StartCoroutine(this.Fire(delay, new Vector2(-transform.localScale.x * 4, 0), true));
    }

    private void Bomb()
    {
        gunExplosive.transform.localPosition = new Vector3(0.042f, 0.387f, -0.1f);
        this.spriteAnimator.SetTrigger("bomb");
        StartCoroutine(this.Fire(0.42f, new Vector2(-transform.localScale.x * 4, 0), false));
    }

    /// <summary>
    /// Only plays the animation; no projectile is spawned from here.
    /// </summary>
    private void SitBomb()
    {
        this.spriteAnimator.SetTrigger("bombsit");
    }

    /// <summary>
    /// Picks crouched or standing with equal odds and forces standing in the air. The crouched pose
    /// fires after 0.3 s, the standing one after 0.4 s.
    /// </summary>
    private void Ak()
    {
        int tempStage = UnityEngine.Random.Range(0, 2);
        float delay = 0.4f;
        if (!isGround)
        {
            tempStage = 0;
        }
        if (tempStage == 0)
        {
            gunExplosive.transform.localPosition = new Vector3(-0.897f, 0.258f, -0.1f);
            this.spriteAnimator.SetTrigger("ak");
        } else
        {
            gunExplosive.transform.localPosition = new Vector3(-0.897f, -0.019f, -0.1f);
            this.spriteAnimator.SetTrigger("aksit");
            delay = 0.3f;
        }
        StartCoroutine(this.Fire(delay, new Vector2(-transform.localScale.x * 4, 0), true));
    }

    private void Knife()
    {
        this.spriteAnimator.SetTrigger("knife");
        // The stab kills the hero 0.3 s later with no range or hit check, provided this enemy is
        // still alive.
        StartCoroutine(this.KillHero(0.3f));
    }

    private void Tank()
    {
        this.spriteAnimator.SetTrigger("shoot");
        StartCoroutine(this.Fire(0.7f, new Vector2(-transform.localScale.x * 4, 0), true));
    }

    /// <summary>
    /// bulletClones is indexed by the EnemyType value, so its order must follow the enum's order.
    /// Nothing fires if the enemy died during the delay. Bombs are passed the hero's current
    /// position as their target; every other type flies straight from the muzzle, scaled by
    /// gunExplosiveScale.
    /// </summary>
    IEnumerator Fire(float delay, Vector2 speed, bool explosive)
    {
        yield return new WaitForSeconds(delay);
        if (!this.isDie)
        {
            if (explosive)
            {
                this.gunExplosiveAnimator.SetTrigger("explosive");
            }
            GameObject clone = this.bulletClones[(int)this.type];
            GameObject gm = Instantiate(clone);
            EnemyBulletScript sc = gm.GetComponent<EnemyBulletScript>();
            if (type != EnemyType.Bomb)
            {
                sc.StartFly(this.gunExplosive.transform.position, speed, new Vector3(this.gunExplosiveScale, this.gunExplosiveScale, 1), new Vector3(0, 0, 0));
            } else
            {
                sc.BombStart(this.gunExplosive.transform.position, this.hero.position, 45);
            }
        }
    }

    /// <summary>
    /// isDie is set at once, which stops attacks and further hits, but Die waits for UnHit 0.1 s
    /// later so the red flash is visible. Damage adds up, so three Hit(1) calls kill a hearth of 3.
    /// </summary>
    public void Hit(int number)
    {
        if (isDie)
        {
            return;
        }
        this.bulletCount += number;
        spriteRenderer.color = Color.red;
        timeCountHit = 0;
        if (this.bulletCount >= hearth)
        {
            this.isDie = true;
        }
    }

    private void UnHit()
    {
        spriteRenderer.color = Color.white;
        timeCountHit = -1;
        if (this.bulletCount >= hearth)
        {
            this.Die();
        }
    }

    /// <summary>
    /// listSounds[1] is the death sound, and CheckCare uses listSounds[0]. Removing the collider
    /// and rigidbody stops all physics contact. A Tank plays "die" for 0.3 s; other enemies
    /// randomly play die_1 for 0.7 s or die_2 for 0.5 s before the object is destroyed.
    /// </summary>
    private void Die()
    {
        AudioSource sound = GetComponent<AudioSource>();
        sound.clip = listSounds[1];
        sound.Play();
        Collider2D collider2D = GetComponent<Collider2D>();
        if (collider2D)
        {
            Destroy(collider2D);
        }
        Rigidbody2D rigidbody2D = GetComponent<Rigidbody2D>();
        if (rigidbody2D)
        {
            Destroy(rigidbody2D);
        }
        float delay = 0.5f;
        if (type == EnemyType.Tank)
        {
            delay = 0.3f;
            spriteAnimator.SetTrigger("die");
        } else
        {
            int randomDie = UnityEngine.Random.Range(0, 2);
            if (randomDie == 0)
            {
                delay = 0.7f;
                spriteAnimator.SetTrigger("die_1");
            }
            else
            {
                delay = 0.5f;
                spriteAnimator.SetTrigger("die_2");
            }
        }
        StartCoroutine(Remove(delay));
    }

    public void SetKnife(bool knife)
    {
        isKnife = knife;
    }

    IEnumerator Remove(float delay)
    {
        yield return new WaitForSeconds(delay);
        Destroy(this.gameObject);
    }

    IEnumerator KillHero(float delay)
    {
        yield return new WaitForSeconds(delay);
        if (!this.isDie)
        {
            this.heroScript.Die();
        }
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        // Trigger names and the Obs tag mark standable surfaces; landing on any of them lets Move
        // run again.
        if (coll.gameObject.name == "bottom" || coll.gameObject.name == "bottom_top")
        {
            this.isGround = true;
        }
        if (coll.gameObject.tag == "Obs" || coll.gameObject.name == "bottom_obs")
        {
            this.isGround = true;
        }
        if (coll.gameObject.name == "ForceJump")
        {
            this.isForceJump = true;
        }
        if (coll.gameObject.name == "CanHide")
        {
            this.canHide = true;
        }
    }

    private void OnTriggerExit2D(Collider2D coll)
    {
        if (coll.gameObject.name == "ForceJump")
        {
            this.isForceJump = false;
        }
        if (coll.gameObject.name == "CanHide")
        {
            this.canHide = false;
        }
    }

    public void SetIsStart(bool start)
    {
    }

    /// <summary>
    /// Only an enemy with isCheckCare that hasn't yet passed its check raises the alarm. It plays
    /// listSounds[0] and wakes every sibling under the same parent that has isCare set.
    /// </summary>
    public void CheckCare()
    {
        if (careCheck.isCheckCare)
        {
            if (!careCheck.IsChecked())
            {
                AudioSource sound = GetComponent<AudioSource>();
                sound.clip = listSounds[0];
                sound.Play();
                Transform transformParent = transform.parent;
                for (int i = 0; i < transformParent.childCount; i++)
                {
                    EnemyScript sc = transformParent.GetChild(i).GetComponent<EnemyScript>();
                    if (sc && sc.careCheck.isCare)
                    {
                        sc.AnimationCare();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Inactive or dead enemies ignore the alarm. An enemy facing away from the hero, for example
    /// with scale -1 (facing right) while the hero is to its left, reacts 0.5 s later; one already
    /// facing the hero reacts at once.
    /// </summary>
    public void AnimationCare()
    {
        if (!isActive || isDie)
        {
            return;
        }
        float delay = 0f;
        if (hero.position.x < transform.position.x)
        {
            if (transform.localScale.x == -1)
            {
                delay = 0.5f;
            }
        }
        if (hero.position.x > transform.position.x)
        {
            if (transform.localScale.x == 1)
            {
                delay = 0.5f;
            }
        }
        StartCoroutine(AnimationCare(delay));
    }

    /// <summary>
    /// Marks the check as passed before the scare animation; FixedUpdate then holds the enemy in
    /// stage Fire while Scare plays.
    /// </summary>
    IEnumerator AnimationCare(float delay)
    {
        yield return new WaitForSeconds(delay);
        careCheck.SetChecked(true);
        spriteAnimator.SetTrigger("scare");
    }

    private void RotateToHero()
    {
        // Scale 1 faces left, so the enemy gets 1 when the hero is to its left.
        transform.localScale = new Vector3(hero.position.x < transform.position.x ? 1 : -1, 1, 1);
    }

}
