/*
 * Serializable checkpoint records: each state lists transforms carrying door and foot flags.
 */
using UnityEngine;

[System.Serializable]
public class CheckData
{
    public Transform tra;
    public bool doorOpen;
    public bool footDown;
}

[System.Serializable]
public class CheckState
{
    public CheckData[] data;
}
