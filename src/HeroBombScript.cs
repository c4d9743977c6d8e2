/*
 * The hero's thrown bomb. StartFromPoint launches it spinning, and any contact with an enemy,
 * boss, plane, tank or obstacle deals 3 damage and makes it explode. Other contacts count as
 * bounces, and Explosive runs once collisionCount reaches 3. Explosive plays the blast sound,
 * removes physics, plays the explosion animation and destroys the bomb after 0.5 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeroBombScript : MonoBehaviour
{

    public AudioClip bombEXClip;

    private int collisionCount = 0;

    public Rigidbody2D rigid;

    private void OnCollisionEnter2D(Collision2D coll)
    {
        // Each bounce stops the spin. Hitting the ground twice does nothing more, but a third
        // contact explodes; hitting an Enemy or Boss sets the count straight to 3.
        collisionCount++;
        rigid.angularVelocity = 0;
        if (coll.gameObject.tag == "Enemy")
        {
            EnemyScript sc = coll.gameObject.GetComponent<EnemyScript>();
            sc.Hit(3);
            collisionCount = 3;
        }
        if (coll.gameObject.tag == "Boss")
        {
            BossScript sc = coll.gameObject.GetComponent<BossScript>();
            sc.Hit(3);
            collisionCount = 3;
        }
        if (collisionCount == 3)
        {
            BombEX();
        }
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.name == "Plane")
        {
            PlaneScript sc = coll.gameObject.GetComponent<PlaneScript>();
            sc.Hit(3);
            BombEX();
        }
        if (coll.gameObject.tag == "Enemy")
        {
            EnemyScript sc = coll.gameObject.GetComponent<EnemyScript>();
            if (!sc.isDie) {
                sc.Hit(3);
                collisionCount = 3;
                BombEX();
            }
        }
        // Tanks start the explosion directly, without touching collisionCount.
        if (coll.gameObject.tag == "Tank")
        {
            TankScript sc = coll.gameObject.GetComponent<TankScript>();
            if (!sc.isDie)
            {
                sc.Hit(3);
                StartCoroutine(this.Explosive());
            }
        }
        if (coll.gameObject.tag == "Obs")
        {
            ObsScript sc = coll.gameObject.GetComponent<ObsScript>();
            sc.Hit(3);
            collisionCount = 3;
            BombEX();
        }
    }

    public void BombEX()
    {
        StartCoroutine(this.Explosive());
    }

    IEnumerator Explosive()
    {
        AudioSource audio = this.GetComponent<AudioSource>();
        audio.clip = this.bombEXClip;
        audio.Play();
        this.GetComponent<AudioSource>().Play();
        this.transform.rotation = Quaternion.Euler(new Vector3(1, 1, 1));
        if (this.rigid)
        {
            this.rigid.velocity = new Vector2(0, 0);
        }
        // Removing the rigidbody and collider freezes the bomb and prevents further contacts while
        // the 0.5 s explosion animation plays.
        Destroy(this.rigid);
        Destroy(this.GetComponent<Collider2D>());
        Animator anim = this.GetComponent<Animator>();
        anim.SetTrigger("explosive");
        yield return new WaitForSeconds(0.5f);
        Destroy(this.gameObject);
    }

    public void StartFromPoint(Vector3 position, Vector2 speed)
    {
        this.name = "bomb";
        this.transform.position = position;
        // The bomb starts with an angular velocity and extra torque so it tumbles in flight; any
        // collision resets the spin to 0.
        rigid.angularVelocity = 20;
        rigid.velocity = speed;
        rigid.AddTorque(200f);
    }

}
