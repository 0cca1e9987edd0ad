/*
 * Slides every child panel into place at startup: each child's laid-out position is saved, then
 * the child is shifted 300 units up and eased back each frame. The child named "BtnChange" is
 * hidden when the game manager reports a level. After five seconds the component disables itself,
 * which ends the easing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UiManager : MonoBehaviour
{
    private GameObject gameManagerObj;
    private GameManager gameManagerScr;

    private GameObject[] uiTransform;
    private Vector3[] uiVec;
    private float disableTime;

    // Use this for initialization
    void Start ()
    {
        gameManagerObj = GameObject.Find("GameManager");
        gameManagerScr = gameManagerObj.GetComponent<GameManager>();

        uiTransform = new GameObject[transform.childCount];
        uiVec = new Vector3[transform.childCount];

        for (int i = 0; i < transform.childCount; i++)
        {
            uiTransform[i] = transform.GetChild(i).transform.gameObject;
            uiVec[i] = uiTransform[i].transform.localPosition;
            // Update closes 2% of the remaining gap each frame, so after 5 s at 60 fps (300
            // frames) about 300 × 0.98^300 ≈ 0.7 units of offset remain.
            uiTransform[i].transform.localPosition += new Vector3(0.0f, 300.0f, 0.0f);

            uiTransform[i].SetActive(true);

            if (uiTransform[i].name == "BtnChange")
            {
                if (gameManagerScr.isLevel)
                {
                    uiTransform[i].SetActive(false);
                }
            }
        }

        disableTime = Time.time + 5.0f;
    }
	
	// Update is called once per frame
	void Update ()
    {
        // The arrays were sized from childCount in Start, so the child count must not grow after
        // that.
        for (int i = 0; i < transform.childCount; i++)
        {
            uiTransform[i].transform.localPosition = Vector3.Lerp(uiTransform[i].transform.localPosition, uiVec[i], 0.02f);
        }

        if (Time.time > disableTime)
        {
            enabled = false;
            Debug.Log("disable");
        }
    }
}
