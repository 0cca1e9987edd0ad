/*
 * A component with an empty Start, so it adds no behaviour to the object it sits on.
 */
using UnityEngine;

public class NoAdsBtn : MonoBehaviour
{
    void Start()
    {
         
    }
}
