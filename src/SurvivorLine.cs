/*
 * Releases survivors one at a time from this object and walks each along a path made of this
 * object's children, in child order, until the player comes within pickupDistance. Start creates
 * every survivor hidden, and flips them to face left if the first waypoint lies to the left.
 * Update releases the next survivor every 2 ± 1 seconds, moves the active ones toward their
 * current waypoint and hides those picked up. Picking up the survivor with the highest index turns
 * on nextObj and destroys this line, even if earlier survivors are still walking.
 */
using UnityEngine;

public class SurvivorLine : MonoBehaviour
{
    private GameObject gameManagerObj;
    private GameManager gameManagerScr;

    public GameObject survivorObj;
    public int survivorQty;
    private float releaseRate = 2.0f;
    private float releaseTmr;
    private int releaseCnt;

    private GameObject[] survivor;
    private int[] survivorTarget;
    private bool[] survivorActive;
    private float survivorSpeed = 4.5f;
    public float pickupDistance = 5.0f;

    public GameObject nextObj;

    // Use this for initialization
    void Start ()
    {
        gameManagerObj = GameObject.Find("GameManager");
        gameManagerScr = gameManagerObj.GetComponent<GameManager>();

        survivor = new GameObject[survivorQty];
        survivorTarget = new int[survivorQty];
        survivorActive = new bool[survivorQty];

        for (int i = 0; i < survivorQty; i++)
        {
            survivor[i] = Instantiate(survivorObj, transform.position, Quaternion.identity);
            // Parenting survivors to this object's parent keeps them out of the children that
            // GetChild and childCount read as waypoints, and lets them outlive
            // Destroy(gameObject).
            survivor[i].transform.parent = transform.parent;

            if (transform.GetChild(0).transform.position.x < transform.position.x)
            {
                survivor[i].transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
            }

            survivorTarget[i] = 0;
            survivorActive[i] = false;
            survivor[i].SetActive(false);
        }

        releaseTmr = Time.time + releaseRate;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (Time.time > releaseTmr && releaseCnt < survivorQty)
        {
            survivorActive[releaseCnt] = true;
            survivor[releaseCnt].SetActive(true);
            // The next delay is 2 s plus a random value in -1 to 1; for example, a draw of -0.4
            // gives 1.6 s.
            releaseTmr = Time.time + (releaseRate + Random.Range(-(releaseRate * 0.5f), releaseRate * 0.5f));
            releaseCnt++;
        }

        for (int i = 0; i < survivorQty; i++)
        {
            if (survivorActive[i])
            {
                float speedDelta = survivorSpeed * Time.deltaTime;
                survivor[i].transform.position = Vector3.MoveTowards(survivor[i].transform.position, transform.GetChild(survivorTarget[i]).transform.position, speedDelta);

                // MoveTowards lands exactly on the target once it is within speedDelta, so this
                // equality test does succeed.
                if (survivor[i].transform.position == transform.GetChild(survivorTarget[i]).transform.position)
                {
                    survivorTarget[i]++;
                    // Stepping back to the last child keeps a survivor waiting at the end of the
                    // path.
                    if (survivorTarget[i] == transform.childCount)
                    {
                        survivorTarget[i]--;
                    }
                }

                // The pickup test uses a 2D distance, so any z difference is ignored.
                if (Vector2.Distance(survivor[i].transform.position, gameManagerScr.playerObj.transform.position) < pickupDistance)
                {
                    survivorActive[i] = false;
                    survivor[i].SetActive(false);

                    if (i == survivorQty - 1)
                    {
                        nextObj.SetActive(true);
                        Destroy(gameObject);
                    }
                }
            }
        }
    }
}
