/*
 * Draws a radar around the player: a ring of terrain blips and one marker for the current
 * objective, all children of this object placed by local position. Start builds one blip per
 * 2-degree sector and the objective marker. Each FixedUpdate places the marker at the
 * player-to-objective offset, scaled down and clamped to the radar radius. It then sweeps ten
 * sectors, raycasting from the player against the layers in lM and placing or hiding each sector's
 * blip. The sweep angle persists between calls, so a full turn takes 18 physics steps.
 */
using UnityEngine;

public class Radar : MonoBehaviour
{
    private GameObject gameManagerObj;
    private GameManager gameManagerScr;

    /// <summary>
    /// range is the radar radius in local units; rangeDiv scales world distance down, so terrain
    /// 100 world units away is drawn 50 units out.
    /// </summary>
    private float range = 128.0f;
    private float rangeDiv = 2.0f;

    public LayerMask lM;

    private GameObject objective;
    private GameObject objectiveBlip;

    public GameObject objectiveBlipObj;
    public GameObject blipObj;

    private GameObject[] blip;
    private int blipStep;
    private int blipMax = 180;
    private int angle;

    // Use this for initialization
    void Start ()
    {
        gameManagerObj = GameObject.Find("GameManager");
        gameManagerScr = gameManagerObj.GetComponent<GameManager>();

        // 360 / 180 = 2, so the blip index angle / blipStep maps angles 0 to 358 onto indices 0 to
        // 179.
        blipStep = (360 / blipMax);
        blip = new GameObject[blipMax];

        for (int i = 0; i < blipMax; i++)
        {
            blip[i] = Instantiate(blipObj, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity);
            blip[i].transform.SetParent(transform);
            blip[i].transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            blip[i].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }

        objectiveBlip = Instantiate(objectiveBlipObj, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity);
        objectiveBlip.transform.SetParent(transform);
        objectiveBlip.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        objectiveBlip.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
    }

    void FixedUpdate()
    {
        if (gameManagerScr.playerObj)
        {
            if (objective)
            {
                if (!objectiveBlip.activeInHierarchy)
                {
                    objectiveBlip.SetActive(true);
                }

                Vector2 objectivePos = ((objective.transform.position - gameManagerScr.playerObj.transform.position) / rangeDiv);
                // For example, an objective 400 world units away becomes 200, which exceeds 128,
                // so the marker is pinned to the rim in the same direction.
                if (objectivePos.magnitude > range)
                {
                    objectivePos.Normalize();
                    objectivePos *= range;
                }

                objectiveBlip.transform.localPosition = objectivePos;
            }
            else
            {
                if (objectiveBlip.activeInHierarchy)
                {
                    objectiveBlip.SetActive(false);
                }
            }

            // Only ten sectors are cast per physics step, spreading the 180 raycasts over
            // successive calls.
            for ( int i = 0; i < 10; i++)
            {
                RaycastHit2D hit = Physics2D.Raycast(gameManagerScr.playerObj.transform.position + new Vector3(0.0f, 0.0f, 0.0f), MathHelpers.DegreeToVector2(angle, 1.0f), Mathf.Infinity, lM);
                if (hit.collider != null)
                {
                    float distance = Vector3.Distance(gameManagerScr.playerObj.transform.position, hit.point) / rangeDiv;

                    if (!blip[angle / blipStep].activeInHierarchy)
                    {
                        blip[angle / blipStep].SetActive(true);
                    }

                    // Terrain beyond range (256 world units) hides the blip; its position is still
                    // updated, clamped to the rim.
                    if (distance > range)
                    {
                        distance = range;

                        if (blip[angle / blipStep].activeInHierarchy)
                        {
                            blip[angle / blipStep].SetActive(false);
                        }
                    }

                    Vector2 pos = MathHelpers.DegreeToVector2(angle, distance);
                    blip[angle / blipStep].transform.localPosition = pos;
                }
                else
                {
                    if (blip[angle / blipStep].activeInHierarchy)
                    {
                        blip[angle / blipStep].SetActive(false);
                    }
                }

                angle += blipStep;
                // angle steps through 0, 2, ..., 358 and wraps at 360, so the blip index stays
                // within 0 to 179.
                if (angle >= 360)
                {
                    angle = 0;
                }
            }
        }
    }

    /// <summary>
    /// Being private, this is not callable from other classes directly; SendMessage can reach it by
    /// name.
    /// </summary>
    void SetObjective(GameObject g)
    {
        objective = g;
    }
}
