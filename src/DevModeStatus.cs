using UnityEngine;

public class DevModeStatus : MonoBehaviour
{
    public GameObject devText;
    // Start is called before the first frame update
    void Start()
    {
        if (GameData.gD.dev)
        {
            devText.SetActive(true);
        }
    }
}
