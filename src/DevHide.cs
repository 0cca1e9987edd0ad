using UnityEngine;

public class DevHide : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        if (!GameData.gD.dev)
        {
            gameObject.SetActive(false);
        }
    }
}
