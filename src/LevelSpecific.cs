/*
 * Per-scene settings: whether the scene is a level, and its player objects.
 */
using UnityEngine;

public class LevelSpecific : MonoBehaviour
{
    public bool isLevel;
    public GameObject[] playerObjs;
}
