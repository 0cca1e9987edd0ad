/*
 * Restores the player craft for the checkpoint chosen by GameData.checkpointNo. Each data entry of
 * that checkpoint positions, rotates and enables the player object at the same index in
 * LevelSpecific.playerObjs, and can open its doors or lower its feet silently.
 */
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

        int checkpointNo = GameData.checkpointNo;

        for (int a = 0; a < checkPoint[checkpointNo].data.Length; a++)
        {
            if (checkPoint[checkpointNo].data[a].tra)
            {
                levelSpecificScr.playerObjs[a].transform.position = checkPoint[checkpointNo].data[a].tra.position;
                levelSpecificScr.playerObjs[a].transform.rotation = checkPoint[checkpointNo].data[a].tra.rotation;
                levelSpecificScr.playerObjs[a].SetActive(true);
            }

            // The door and foot flags send toggle messages, so they open only because a craft
            // starts with doors and feet closed.
            if (checkPoint[checkpointNo].data[a].doorOpen)
            {
                levelSpecificScr.playerObjs[a].SendMessage("OperateDoor", false);
            }

            if (checkPoint[checkpointNo].data[a].footDown)
            {
                levelSpecificScr.playerObjs[a].SendMessage("OperateFoot", false);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Enables the start object that matches the current checkpoint index.
    /// </summary>
    public void ActivateStartObj()
    {
        startObj[GameData.checkpointNo].SetActive(true);
    }
}
