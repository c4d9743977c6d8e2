/*
 * A destructible obstacle that steps through damage stages. Hits add to a counter until it reaches
 * heath, then the counter resets, stage goes up, the animator gets a matching stage trigger and
 * only that stage's collider stays enabled. Once stage passes maxStage, it plays an explosion and
 * destroys itself. Each hit tints the sprite yellow, and Update restores white 0.1 seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObsScript: MonoBehaviour {
    public int maxStage;
    public int stage = 1;
    public int heath;
    public int numberBullet;
    SpriteRenderer spriteRenderer;
    float timeCountHit;
    /// <summary>
    /// Entry i is enabled only while stage is i + 1; all other entries are disabled.
    /// </summary>
    public List<Collider2D> listColliderEnable;
    Animator animator;


    // Use this for initialization
    void Start() {
        stage = 1;
        SetColliderEnable(stage - 1);
        spriteRenderer = GetComponent<SpriteRenderer>();
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update() {
        // A value of -1 means no tint reset is pending; Hit restarts the count from 0.
        if (timeCountHit != -1) {
            timeCountHit += Time.deltaTime;
            if (timeCountHit > 0.1f) {
                UnHit();
            }
        }
    }

    public void Hit(int hit) {
        spriteRenderer.color = Color.yellow;
        numberBullet += hit;
        // Example: with heath 5, five single hits reset the counter and move stage 1 to 2, firing
        // trigger stage_2.
        if (numberBullet >= heath) {
            numberBullet = 0;
            stage++;
            if (stage <= maxStage) {
                animator.SetTrigger("stage_" + stage);
                SetColliderEnable(stage - 1);
            } else {
                animator.SetTrigger("explosive");
                StartCoroutine(Explosive(0.3f));
            }
        }
        timeCountHit = 0;
    }

    void UnHit() {
        spriteRenderer.color = Color.white;
        timeCountHit = -1;
    }

    void OnTriggerEnter2D(Collider2D coll) {
    }

    void SetColliderEnable(int number) {
        for (int a = 0; a < listColliderEnable.Count; a++) {
            listColliderEnable[a].enabled = a == number;
        }
    }

    IEnumerator Explosive(float delay) {
        animator.SetTrigger("explosive");
        Destroy(GetComponent<Collider2D>());
        yield return new WaitForSeconds(delay);
        Destroy(gameObject);
    }
}
