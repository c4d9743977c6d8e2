/*
 * An enemy tank that acts only while active, alive and after the hero's isStart is set. It wanders
 * toward a random target x and fires at random intervals between timeRandomRangeMin and
 * timeRandomRangeMax. It fires only if it is within 4.5 units of the camera's x, playing the shoot
 * animation and launching two bullets along its facing, the first with a muzzle flash. A
 * self-repeating coroutine picks a new target x every 5 to 16 seconds. Hits tint it red. Reaching
 * hearth marks it dead, and once the tint clears it strips its physics, plays die and is destroyed
 * 0.85 seconds later.
 */
using UnityEngine;
using System.Collections;

public enum EnemyStageType
{
    Ide,
    Run,
    Fire,
    Fear
}

public class TankScript : MonoBehaviour {
    public int hearth = 100;
    public bool isActive;
    public GameObject bulletClones;
    public SpriteRenderer spriteRenderer;
    float timeCountHit;
    float randomTimeChangeStage;

    public float timeRandomRangeMin = 3f;
    public float timeRandomRangeMax = 10f;
    public bool move;
    Vector3 randomMoveTo;
    public GameObject gunExplosive;
    public GameObject enemySprite;
    public float gunExplosiveScale = 1f;
    int bulletCount;
    [System.NonSerialized]
    public bool isDie;
    float timeCount;
    bool isRunning;
    Transform hero;
    HeroScript heroScript;
    Animator spriteAnimator;
    Animator gunExplosiveAnimator;
    Rigidbody2D rigid2d;
    GameObject mainCamera;

    // Use this for initialization
    void Start() {
        rigid2d = GetComponent<Rigidbody2D>();
        isDie = false;
        timeCount = 0;
        mainCamera = GameObject.Find("Main Camera");
        randomMoveTo = transform.position;

        spriteAnimator = enemySprite.GetComponent<Animator>();
        hero = GameObject.FindGameObjectWithTag("Hero").transform;
        heroScript = hero.GetComponent<HeroScript>();
        gunExplosiveAnimator = gunExplosive.GetComponent<Animator>();
        RandomTimeChangeStage();
        StartCoroutine(RandomNewMoveTo(0));
    }

    void FixedUpdate() {
        if (timeCountHit != -1) {
            timeCountHit += Time.deltaTime;
            if (timeCountHit > 0.1f) {
                UnHit();
            }
        }

        if (!isActive) {
            return;
        }

        if (isDie || !heroScript.isStart) {
            return;
        }

        AnimatorStateInfo stateInfo = spriteAnimator.GetCurrentAnimatorStateInfo(0);

        // Timers and movement pause while the shoot animation plays.
        if (stateInfo.IsName("tankshoot")) {
            return;
        }

        timeCount += Time.deltaTime;
        // If the tank is off camera when the timer expires, the timer resets without firing and
        // the same interval runs again.
        if (timeCount >= randomTimeChangeStage) {
            float camPosX = mainCamera.transform.position.x;
            float posX = transform.position.x;
            if (posX > camPosX - 4.5f && posX < camPosX + 4.5f) {
                NextStage();
                RandomTimeChangeStage();
            }
            timeCount = 0;
        } else {
            // Movement happens only on steps where the fire timer has not expired.
            if (move) {
                Move();
            }
        }
    }

    IEnumerator RandomNewMoveTo(float delay) {
        yield return new WaitForSeconds(delay);
        float cameraPosX = mainCamera.transform.position.x;
        // The target x falls between the camera x and 4.2 units to its right; only x of
        // randomMoveTo is used.
        randomMoveTo.x = Random.Range(cameraPosX, cameraPosX + 4.2f);
        // Reschedules itself, so the target keeps changing; Start's first call uses zero delay.
        StartCoroutine(RandomNewMoveTo(Random.Range(5f, 16f)));
    }

    void Move() {
        AnimatorStateInfo stateInfo = spriteAnimator.GetCurrentAnimatorStateInfo(0);
        float offset = randomMoveTo.x - transform.position.x;
        float speed = 1f;
        // Within 0.2 units the tank stops horizontally but keeps its vertical velocity.
        if (Mathf.Abs(offset) < 0.2f) {
            offset = 0;
            rigid2d.velocity = new Vector2(0, rigid2d.velocity.y);
        } else {
            rigid2d.velocity = new Vector2(offset < 0 ? -speed : speed, rigid2d.velocity.y);
        }
        // isRunning keeps the run trigger from being set every step. The ide trigger is set on
        // each step until the tankide state is reached.
        if (!isRunning && !stateInfo.IsName("Run") && offset != 0) {
            isRunning = true;
            spriteAnimator.SetTrigger("run");
        } else if (!stateInfo.IsName("tankide") && offset == 0) {
            isRunning = false;
            spriteAnimator.SetTrigger("ide");
        }
    }

    void NextStage() {
        Tank();
    }

    void RandomTimeChangeStage() {
        randomTimeChangeStage = Random.Range(timeRandomRangeMin, timeRandomRangeMax);
    }

    void Tank() {
        spriteAnimator.SetTrigger("shoot");
        // The bullet speed is 5 in x against the scale's sign, so scale x 1 shoots toward -x.
        // Bullets leave from gunExplosive at 0.8 and 1 second after the shoot trigger.
        StartCoroutine(Fire(0.8f, new Vector2(-transform.localScale.x * 5f, 0), true));
        StartCoroutine(Fire(1f, new Vector2(-transform.localScale.x * 5f, 0), false));
    }

    IEnumerator Fire(float delay, Vector2 speed, bool explosive) {
        yield return new WaitForSeconds(delay);
        if (explosive) {
            gunExplosiveAnimator.SetTrigger("explosive");
        }
        GameObject gm = Instantiate(bulletClones);
        EnemyBulletScript sc = gm.GetComponent<EnemyBulletScript>();
        sc.StartFly(gunExplosive.transform.position, speed, new Vector3(gunExplosiveScale, gunExplosiveScale, 1), new Vector3(0, 0, 0));
    }

    public void Hit(int number) {
        if (isDie) {
            return;
        }
        bulletCount += number;
        spriteRenderer.color = Color.red;
        timeCountHit = 0;

        // This only sets the flag; Die runs from UnHit once the red tint ends.
        if (bulletCount >= hearth) {
            isDie = true;
        }
    }

    void UnHit() {
        spriteRenderer.color = Color.white;
        timeCountHit = -1;
        if (bulletCount >= hearth) {
            Die();
        }
    }

    /// <summary>
    /// Removing the collider and rigidbody stops further hits and movement; the checks allow either
    /// to be gone already.
    /// </summary>
    void Die() {
        Collider2D coll = GetComponent<Collider2D>();
        if (coll) {
            Destroy(coll);
        }
        Rigidbody2D rigid = GetComponent<Rigidbody2D>();
        if (rigid) {
            Destroy(rigid);
        }
        float delay = 0.85f;
        spriteAnimator.SetTrigger("die");
        StartCoroutine(Remove(delay));
    }

    IEnumerator Remove(float delay) {
        yield return new WaitForSeconds(delay);
        Destroy(gameObject);
    }
}
