/*
 * Level data: an ordered list of waves, each a list of zombie prefabs with an isFlag switch.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelSO : ScriptableObject
{
    public List<Wave> waves;
}

[System.Serializable]
public class Wave
{
    public bool isFlag;
    public List<Zombie> zombies;
}
