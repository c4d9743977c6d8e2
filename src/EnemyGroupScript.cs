/*
 * Runs the enemy wave of whichever gate the hero has triggered. Each frame it drops destroyed
 * enemies from its lists and brings in the next queued plane, tank or boss whenever none of that
 * kind is present. It also drops random foot soldiers from above the camera at a timed rate while
 * fewer than the gate's on-screen cap are alive. GateRandomEnemyScript sets gateScript, and this
 * class then uses up that gate's queues and numberEnemy counter. Once the counter is spent and
 * every spawned soldier, plane, tank and boss is gone, it resets the camera, destroys the gate and
 * clears gateScript.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyGroupScript : MonoBehaviour
{

    public List<GameObject> listAvairibleEnemy = new List<GameObject>();

    public List<GameObject> listRandom = new List<GameObject>();

    private GameObject mainCamera;

    [System.NonSerialized]
    public GateRandomEnemyScript gateScript;

    public GameObject enemyClone;

    public GameObject plane;

    public GameObject tank;

    public GameObject boss;

    // Start is called before the first frame update
    void Start()
    {
        // Cleared at start so that a reference set in the Inspector can't keep the matching spawn
        // check in Update from ever firing.
        plane = null;
        tank = null;
        boss = null;
        mainCamera = GameObject.Find("Main Camera");
        // Enemies already placed as children of the group are collected here; the dropped soldiers
        // are tracked separately in listRandom.
        for (int i = 0; i < this.transform.childCount; i++)
        {
            listAvairibleEnemy.Add(this.transform.GetChild(i).gameObject);
        }
    }

    private float timeCount;

    // Update is called once per frame
    void Update()
    {
        // Unity's == treats destroyed objects as null, so enemies that have destroyed themselves
        // fall out here and listRandom.Count stays a true on-screen count for the cap check below.
        listRandom.RemoveAll(item => item == null);
        listAvairibleEnemy.RemoveAll(item => item == null);
        if (gateScript && gateScript.planes.Count > 0 && !plane)
        {
            // AddPlane assigns plane before its first yield, and StartCoroutine runs up to that
            // yield at once, so the !plane test stops a second plane from starting on the next
            // frame.
            StartCoroutine(AddPlane());
        }
        if (gateScript && gateScript.tanks.Count > 0 && !tank)
        {
            StartCoroutine(AddTank());
        }
        if (gateScript && gateScript.bosss.Count > 0 && !boss)
        {
            StartCoroutine(AddBoss());
        }
        // The timer advances only while soldiers remain in the quota and the screen is under the
        // cap. Once it exceeds timeEnemyEnter, one soldier drops 6 units left or right of the
        // camera. With a 1 in 5 chance (a roll of 2 out of 0–4) a second soldier drops 0.4 further
        // out, for example at -6 and then -6.4.
        if (gateScript && gateScript.numberEnemy > 0 && listRandom.Count < gateScript.numberInScreen)
        {
            timeCount += Time.deltaTime;
            if (timeCount > gateScript.timeEnemyEnter)
            {
                int randomSide = UnityEngine.Random.Range(0, 2);
                float posX = randomSide == 0 ? 6 : -6;
                AddEnemy(posX);
                int random = UnityEngine.Random.Range(0, 5);
                if (random == 2)
                {
                    posX += (randomSide == 0 ? 0.4f : -0.4f);
                    AddEnemy(posX);
                }
                timeCount = 0;
            }
        }
        // The wave ends only when the quota is used up, every dropped soldier is gone and no
        // plane, tank or boss is present.
        if (gateScript && gateScript.numberEnemy <= 0 && listRandom.Count == 0 && !plane && !tank && !boss)
        {
            gateScript.ResetCamera();
            Destroy(gateScript.gameObject);
            gateScript = null;
        }
    }

    /// <summary>
    /// numberEnemy drops only while no plane, tank or boss is present, so soldiers dropped during a
    /// special unit's fight don't use up the quota. The soldier appears 3 units above the camera
    /// and falls at 10 units/s.
    /// </summary>
    private void AddEnemy(float posX)
    {
        if (!boss && !plane && !tank)
        {
            gateScript.numberEnemy--;
        }
        GameObject gm = Instantiate(enemyClone);
        Vector3 position = gm.transform.position;
        position.x = mainCamera.transform.position.x + posX;
        position.y = mainCamera.transform.position.y + 3;
        position.z = -4f;
        gm.transform.position = position;
        gm.name = enemyClone.name;
        gm.tag = enemyClone.tag;
        gm.transform.parent = this.transform;
        gm.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -10);
        RandomTypeForEnemy(gm);
        listRandom.Add(gm);
    }

    /// <summary>
    /// Takes the front entry from the gate's plane queue and spawns it 9 units to either side at
    /// its deltaY height. The plane is held inactive for timeDelay seconds, and plane stays set
    /// until the object is destroyed.
    /// </summary>
    IEnumerator AddPlane()
    {
        float posX = UnityEngine.Random.Range(0, 2) == 0 ? -9f : 9f;
        GateRandomEnemyScript.PlaneEnter planeInfo = gateScript.planes[0];
        gateScript.planes.RemoveAt(0);
        GameObject gm = Instantiate(planeInfo.plane);
        Vector3 position = gm.transform.position;
        position.x = mainCamera.transform.position.x + posX;
        position.y = mainCamera.transform.position.y + planeInfo.deltaY;
        position.z = -4.2f;
        gm.transform.position = position;
        gm.name = planeInfo.plane.name;
        gm.tag = planeInfo.plane.tag;
        gm.transform.parent = this.transform;
        plane = gm;
        PlaneScript planeSC = gm.GetComponent<PlaneScript>();
        planeSC.isActive = false;
        yield return new WaitForSeconds(planeInfo.timeDelay);
        planeSC.isActive = true;
    }

    /// <summary>
    /// Unlike planes, the tank is the object the queue entry already references; it is only held
    /// inactive for timeDelay and then activated.
    /// </summary>
    IEnumerator AddTank()
    {
        GateRandomEnemyScript.TankEnter tankInfo = gateScript.tanks[0];
        tank = tankInfo.tank;
        gateScript.tanks.RemoveAt(0);
        TankScript tankSC = tank.GetComponent<TankScript>();
        tankSC.isActive = false;
        yield return new WaitForSeconds(tankInfo.timeDelay);
        tankSC.isActive = true;
    }

    IEnumerator AddBoss()
    {
        GateRandomEnemyScript.BossEnter bossInfo = gateScript.bosss[0];
        boss = bossInfo.boss;
        gateScript.bosss.RemoveAt(0);
        BossScript bossSC = boss.GetComponent<BossScript>();
        bossSC.isActive = false;
        yield return new WaitForSeconds(bossInfo.timeDelay);
        bossSC.isActive = true;
    }

    /// <summary>
    /// Builds the weapon pool that EnemyScript.NextStage picks from evenly by index. The pool
    /// always holds one Bomb, gets a second Bomb with a 1 in 3 chance, and ends with one of
    /// ShotGun, Ak or Bazooka. For example, [Bomb, Bomb, Ak] gives each attack a 2/3 chance of
    /// being a bomb. Setting move and marking the care check as passed lets dropped soldiers walk
    /// and attack without waiting for an alert.
    /// </summary>
    private void RandomTypeForEnemy(GameObject gm)
    {
        EnemyScript sc = gm.GetComponent<EnemyScript>();
        sc.listTypeRandoms.Clear();
        sc.listTypeRandoms.Add(EnemyType.Bomb);
        sc.move = true;
        sc.careCheck.SetChecked(true);
        if (UnityEngine.Random.Range(0, 3) == 0)
        {
            sc.listTypeRandoms.Add(EnemyType.Bomb);
        }
        int lastRandomIndex = UnityEngine.Random.Range(0, 3);
        EnemyType lastType = EnemyType.ShotGun;
        if (lastRandomIndex == 0)
        {
            lastType = EnemyType.ShotGun;
        }
        if (lastRandomIndex == 1)
        {
            lastType = EnemyType.Ak;
        }
        if (lastRandomIndex == 2)
        {
            lastType = EnemyType.Bazooka;
        }
        sc.listTypeRandoms.Add(lastType);
    }

}
