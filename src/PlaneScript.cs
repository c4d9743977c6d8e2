/*
 * A bomber that, once active, slides along x toward the hero and turns to face it. When it stays
 * within 0.2 units of the hero it drops three bombs at staggered delays, then resumes. Entering an
 * object named Open activates it two seconds later. Hits tint both renderers red, and reaching
 * heath flags it dead. When the tint clears, Die tilts it and hands it to physics. Touching bottom
 * while dead plays the fan's explosion and destroys the plane.
 */
using UnityEngine;
using System.Collections;

public enum BossBulletType
{
    Bomb,
    Missle
}

public class PlaneScript : MonoBehaviour {
    public int heath = 50;
    int bulletCount;
    public GameObject bombClone;
    public SpriteRenderer spriteRenderer;
    public SpriteRenderer fanSpriteRenderer;
    float timeCount;
    float timeCountHit;

    public float speed;
    public bool isActive;
    bool isBomb;
    Transform hero;
    [System.NonSerialized]
    public bool isDie;
    Vector2 maxOffset;

    // Use this for initialization
    void Start() {
        isBomb = false;
        hero = GameObject.FindGameObjectWithTag("Hero").transform;
        // A value of -1 means no red tint is pending; Hit restarts the count from 0.
        timeCountHit = -1;
    }

    void FixedUpdate() {
        if (timeCountHit != -1) {
            timeCountHit += Time.deltaTime;
            if (timeCountHit > 0.1f) {
                UnHit();
            }
        }

        // isBomb blocks movement and further bombing for the whole bomb run.
        if (isBomb || !isActive || isDie) {
            return;
        }

        Vector3 pos = transform.position;
        Vector3 target = hero.position;
        Vector3 nextPosition = Vector3.MoveTowards(pos, target, speed * Time.deltaTime);
        // Only x follows the hero; height and depth stay fixed.
        transform.position = new Vector3(nextPosition.x, transform.position.y, transform.position.z);
        float distanceX = Mathf.Abs(hero.position.x - transform.position.x);
        // Bombing starts once the plane has stayed within 0.2 units for more than 0.01 seconds;
        // leaving the band resets the timer.
        if (distanceX < 0.2f) {
            timeCount += Time.deltaTime;
            if (timeCount > 0.01f) {
                Bomb();
                timeCount = 0;
            }
        } else {
            timeCount = 0;
        }

        // Scale x is -1 when the hero is to the right, else 1; Die reads this sign to pick its
        // tilt.
        float rotate = hero.position.x > transform.position.x ? -1 : 1;
        transform.localScale = new Vector3(rotate, 1f, 1f);
    }

    void Bomb() {
        isBomb = true;
        // Bombs drop at 0.4, 0.8 and 1.2 seconds, and isBomb clears at 1.8, so the plane holds
        // still for 1.8 seconds.
        StartCoroutine(Bomb(0.4f, -0.1f));
        StartCoroutine(Bomb(0.8f, 0.1f));
        StartCoroutine(Bomb(1.2f, -0.1f));
        StartCoroutine(ResetBomb(1.8f));
    }

    IEnumerator Bomb(float delay, float delta) {
        yield return new WaitForSeconds(delay);
        GameObject gm = Instantiate(bombClone);
        EnemyBulletScript sc = gm.GetComponent<EnemyBulletScript>();
        Vector3 pos = transform.position;
        // Each bomb is jittered up to 0.1 either way in x, pushed back 0.1 in z, and launched
        // straight down.
        pos.x += Random.Range(-0.1f, 0.1f);
        pos.z += 0.1f ;
        sc.StartFly(pos, new Vector2(0, -1), new Vector3(1, 1, 1), new Vector3(0, 0, 0));
    }

    IEnumerator ResetBomb(float delay) {
        yield return new WaitForSeconds(delay);
        isBomb = false;
    }

    IEnumerator BeginPlane(float delay) {
        yield return new WaitForSeconds(delay);
        isActive = true;
    }

    public void Hit(int hit) {
        if (isDie) {
            return;
        }

        bulletCount += hit;
        spriteRenderer.color = Color.red;
        fanSpriteRenderer.color = Color.red;
        timeCountHit = 0;

        // This only sets the flag; Die runs from UnHit once the red tint ends, about 0.1 seconds
        // later.
        if(bulletCount >= heath) {
            isDie = true;
        }
    }

    void UnHit() {
        spriteRenderer.color = Color.white;
        fanSpriteRenderer.color = Color.white;
        timeCountHit = -1;
        if (bulletCount >= heath) {
            Die();
        }
    }

    void OnTriggerEnter2D(Collider2D coll) {
        if (coll.gameObject.name == "Open" && !isDie) {
            StartCoroutine(BeginPlane(2));
        }

        if (coll.gameObject.name == "bottom" && isDie) {
            StartCoroutine(Explosive(0));
        }
    }

    void Die() {
        float z = -45f;
        // A scale x of 1 (hero to the left) tilts the plane +45 degrees, otherwise -45.
        if (transform.localScale.x == 1) {
            z = 45f;
        }
        transform.localRotation = Quaternion.Euler(new Vector3(0, 0, z));
        Rigidbody2D rigid2d = GetComponent<Rigidbody2D>();
        // Turning off kinematic lets physics move the falling plane until it reaches bottom.
        rigid2d.isKinematic = false;
    }

    /// <summary>
    /// Drops the wreck 1.2 units, freezes and straightens it at 1.2 scale, and hides the body so
    /// only the fan's explosion shows. It then destroys the object after 0.283 seconds.
    /// </summary>
    IEnumerator Explosive(float delay) {
        Vector3 pos = transform.position;
        pos.y -= 1.2f;
        transform.position = pos;
        Rigidbody2D rigid = GetComponent<Rigidbody2D>();
        rigid.isKinematic = true;
        rigid.velocity = new Vector2(0, 0);
        transform.localScale = new Vector3(1.2f, 1.2f, 1);
        transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        spriteRenderer.enabled = false;
        yield return new WaitForSeconds(delay);
        Animator anim = fanSpriteRenderer.GetComponent<Animator>();
        anim.SetTrigger("explosive");
        yield return new WaitForSeconds(0.283f);
        Destroy(gameObject);
    }
}
