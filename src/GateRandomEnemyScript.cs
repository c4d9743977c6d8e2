/*
 * Holds one gate's wave settings and queues, and starts the wave the first time the hero enters
 * its trigger by handing itself to EnemyGroup's EnemyGroupScript. That script then uses up
 * numberEnemy and the planes, tanks and bosss queues in front-first order.
 */
using System.Collections.Generic;
using UnityEngine;

public class GateRandomEnemyScript : MonoBehaviour
{

    [System.Serializable]
    public struct PlaneEnter
    {
        public GameObject plane;
        public float timeDelay;
        public float deltaY;
    }

    [System.Serializable]
    public struct TankEnter
    {
        public GameObject tank;
        public float timeDelay;
    }

    [System.Serializable]
    public struct BossEnter
    {
        public GameObject boss;
        public float timeDelay;
    }

    public int numberEnemy;

    public int numberInScreen;

    public float timeEnemyEnter;

    public bool cameraMove;

    public Vector3 maxOffset;

    /// <summary>
    /// Stays true after the first hero entry, so the wave and the camera swap happen only once.
    /// </summary>
    private bool isChecked;

    public List<PlaneEnter> planes = new List<PlaneEnter>();

    public List<TankEnter> tanks = new List<TankEnter>();

    public List<BossEnter> bosss = new List<BossEnter>();

    // Start is called before the first frame update
    void Start()
    {
        this.isChecked = false;
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Hero")
        {
            if (!isChecked)
            {
                EnemyGroupScript enemyGroupScript = this.GetEnemyGroupScript();
                enemyGroupScript.gateScript = this;
                // When cameraMove is false, the gate's maxOffset.x and the camera's are swapped.
                // With a camera value of 100 and a gate value of 5, the camera is held at 5 and
                // the gate stores 100, which ResetCamera writes back at the end of the wave. When
                // cameraMove is true, ResetCamera writes the gate's own configured value instead.
                if (!this.cameraMove)
                {
                    GameObject gm = GameObject.Find("Main Camera");
                    CameraScript sc = gm.GetComponent<CameraScript>();
                    float xOldMaxOffset = sc.maxOffset.x;
                    sc.maxOffset.x = this.maxOffset.x;
                    this.maxOffset.x = xOldMaxOffset;
                }
                isChecked = true;
            }
        }
    }

    private void OnTriggerExit2D(Collider2D coll)
    {
    }

    private EnemyGroupScript GetEnemyGroupScript()
    {
        return GameObject.Find("EnemyGroup").GetComponent<EnemyGroupScript>();
    }

    public void ResetCamera()
    {
        GameObject gm = GameObject.Find("Main Camera");
        CameraScript sc = gm.GetComponent<CameraScript>();
        sc.maxOffset.x = this.maxOffset.x;
    }

}
