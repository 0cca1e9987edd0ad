/*
 * Spawns a swarm of enemies scattered around this object and steers each one every frame toward a
 * target point. While the player is within range of this object, the target is the player's
 * position; otherwise it is this object's own position, so the swarm drifts home. Each enemy keeps
 * its own velocity in x and y and a personal top speed in z. Update moves each enemy by its
 * velocity, accelerates it toward the target on each axis up to that cap, then pulls both axes
 * toward zero as drag.
 */
using UnityEngine;

public class PurpleFuckerController : MonoBehaviour
{
    public GameObject purpleFuckerObj;
    public int purpleFuckerQty;
    public float range;

    private GameObject[] purpleFucker;
    private Vector3[] purpleFuckerSpeed;
    private Vector2 target;

    private GameObject gameManagerObj;
    private GameManager gameManagerScr;

    public float speed = 4.0f;
    public float speedMax = 1.0f;
    private float speedDamp = 0.01f;

    // Use this for initialization
    void Start ()
    {
        gameManagerObj = GameObject.Find("GameManager");
        gameManagerScr = gameManagerObj.GetComponent<GameManager>();

        purpleFucker = new GameObject[purpleFuckerQty];
        purpleFuckerSpeed = new Vector3[purpleFuckerQty];

        for (int i = 0; i < purpleFuckerQty; i++)
        {
            // Random.Range on ints returns -100 to 99, and integer division by 10 truncates, so
            // offsets are whole units from -9 to 9; for example, -57 / 10 gives -5.
            purpleFucker[i] = Instantiate(purpleFuckerObj, new Vector3(Random.Range(-100, 100) / 10, Random.Range(-100, 100) / 10, 0) + transform.position, Quaternion.identity);
            // The z slot holds this enemy's speed cap: speedMax plus a tenth of an int from -5 to
            // 4, so with speedMax 1.0 it lies between 0.5 and 1.4.
            purpleFuckerSpeed[i] = new Vector3(0.0f, 0.0f, speedMax + Random.Range(-5, 5) / 10.0f);
        }

        target = transform.position;
    }

    void Update()
    {
        // If the player object is gone, target keeps whatever value it had last frame.
        if (gameManagerScr.playerObj)
        {
            if (Vector2.Distance(transform.position, gameManagerScr.playerObj.transform.position) < range)
            {
                target = gameManagerScr.playerObj.transform.position;
            }
            else
            {
                target = transform.position;
            }
        }

        float speedDelta = speed * Time.deltaTime;
        float dampDelta = speedDamp * Time.deltaTime;

        for (int i = 0; i < purpleFuckerQty; i++)
        {
            //move
            purpleFucker[i].transform.position += new Vector3(purpleFuckerSpeed[i].x, purpleFuckerSpeed[i].y, 0.0f);

            //accel / decel
            //x
            if  (purpleFucker[i].transform.position.x < target.x && purpleFuckerSpeed[i].x < purpleFuckerSpeed[i].z)
            {
                purpleFuckerSpeed[i].x += speedDelta;
            }
            if (purpleFucker[i].transform.position.x > target.x && purpleFuckerSpeed[i].x > -purpleFuckerSpeed[i].z)
            {
                purpleFuckerSpeed[i].x -= speedDelta;
            }

            //y
            if (purpleFucker[i].transform.position.y < target.y && purpleFuckerSpeed[i].y < purpleFuckerSpeed[i].z)
            {
                purpleFuckerSpeed[i].y += speedDelta;
            }
            if (purpleFucker[i].transform.position.y > target.y && purpleFuckerSpeed[i].y > -purpleFuckerSpeed[i].z)
            {
                purpleFuckerSpeed[i].y -= speedDelta;
            }

            //damp
            if (purpleFuckerSpeed[i].x < 0)
            {
                purpleFuckerSpeed[i].x += dampDelta;
            }
            else
            {
                purpleFuckerSpeed[i].x -= dampDelta;
            }

            if (purpleFuckerSpeed[i].y < 0)
            {
                purpleFuckerSpeed[i].y += dampDelta;
            }
            else
            {
                purpleFuckerSpeed[i].y -= dampDelta;
            }
        }
    }
}
