/*
 * Sets the fill fraction of the Image on this object, cached in Awake so UpdateBar works even
 * before Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Fuel : MonoBehaviour
{
    Image bar;

    private void Awake()
    {
        bar = gameObject.GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void UpdateBar(float amt)
    {
        bar.fillAmount = amt;
    }
}
