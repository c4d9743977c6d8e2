/*
 * Moves the camera through the waypoints, cross-fades the icon colour and reveals the bullet holes
 * one by one, all on timers in FixedUpdate, while Update quits on Escape. Start must run first: it
 * puts the camera on the first waypoint and seeds the two fade colours.
 */
using UnityEngine;

public class MainMenuCamera : MonoBehaviour
{
    public GameObject[] listBuletHole;
    public Vector2[] listPoint;
    private int index;

    public float speed;

    public SpriteRenderer iconPress;

    private Color fromColor;
    private Color toColor;
    private float timeCount = 0;

    private float timeHole = 0;
    private int indexHole = 0;

    // Use this for initialization
    void Start()
    {
        index = 0;
        indexHole = 0;
        timeHole = 0;
        Vector2 position = listPoint[index];
        transform.position = new Vector3(position.x, position.y, transform.position.z);
        fromColor = iconPress.color;
        toColor = RandomColor();

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
      
    }
    void FixedUpdate()
    {
        Vector2 position = listPoint[index];
        // The exact match works because MoveTowards lands exactly on the target once it is within
        // one step.
        if (position == (Vector2)transform.position)
        {
            index++;
            if (index >= listPoint.Length)
            {
                index = 0;
            }
        }

        position = listPoint[index];

        // After wrapping to 0, the camera jumps back to the first point instead of gliding there,
        // so the path loops.
        if (index == 0)
        {
            transform.position = new Vector3(position.x, position.y, transform.position.z);
        }
        else
        {
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(position.x, position.y, transform.position.z), speed * Time.deltaTime);
        }

        // Half of deltaTime per step makes each fade last about two seconds, and starting from the
        // current colour avoids a jump.
        timeCount += Time.deltaTime / 2;
        if (timeCount > 1)
        {
            timeCount = 0;
            fromColor = iconPress.color;
            toColor = RandomColor();
        }

        iconPress.color = Color.Lerp(fromColor, toColor, timeCount);


        if (indexHole < listBuletHole.Length)
        {
            timeHole += Time.deltaTime;
            // The first hole waits over one second, each later one 0.2 seconds.
            if ((indexHole == 0 && timeHole > 1) || (indexHole != 0 && timeHole > 0.2f))
            {
                listBuletHole[indexHole].SetActive(true);
                indexHole++;
                timeHole = 0;
            }
        }

    }
    private Color RandomColor()
    {
        Color color;
        color.r = Random.Range(0.0f, 1.0f);
        color.g = Random.Range(0.0f, 1.0f);
        color.b = Random.Range(0.0f, 1.0f);
        // Alpha alternates between 0.5 and 1 with each new target, which gives the pulse.
        color.a = toColor.a == 0.5f ? 1 : 0.5f;
        return color;
    }
}
