/*
 * When a 2D joint on this object breaks, it reports its breakType to the parent's DamageReceiver,
 * reveals the optional particle object and plays the attached sound.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Hinge : MonoBehaviour
{

    AudioSource breakSfx;
    public string breakType;
    public GameObject particleObj;    

    void Start()
    {
        breakSfx = GetComponent<AudioSource>();
    }

    void OnJointBreak2D(Joint2D brokenJoint)
    {
        transform.parent.SendMessage("DamageReceiver", breakType);
        if(particleObj)
        {
            particleObj.SetActive(true);
        }
        breakSfx.Play();
    }
}
