using UnityEngine;

public class CheckPointManager : MonoBehaviour
{
    public GameObject[] startObj;

    public CheckState[] checkPoint;

    LevelSpecific levelSpecificScr;
    // Start is called before the first frame update
    void Start()
    {
        levelSpecificScr = GameObject.Find("LevelSpecific").GetComponent<LevelSpecific>();

        int num = GameData.checkpointNo;

        for (int a = 0; a < checkPoint[num].data.Length; a++)
        {
            if (checkPoint[num].data[a].tra)
            {
                levelSpecificScr.playerObjs[a].transform.position = checkPoint[num].data[a].tra.position;
                levelSpecificScr.playerObjs[a].transform.rotation = checkPoint[num].data[a].tra.rotation;
                levelSpecificScr.playerObjs[a].SetActive(true);
            }

            if (checkPoint[num].data[a].doorOpen)
            {
                levelSpecificScr.playerObjs[a].SendMessage("OperateDoor", false);
            }

            if (checkPoint[num].data[a].footDown)
            {
                levelSpecificScr.playerObjs[a].SendMessage("OperateFoot", false);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ActivateStartObj()
    {
        startObj[GameData.checkpointNo].SetActive(true);
    }
}
