/*
 * Holds one level's spawn point, root object, objective count, timer and instruction.
 */
using UnityEngine;

[System.Serializable]
public class Level_Data
{
    public Transform SpawnPoint;
    public GameObject LevelObject;
    public int Objective;
    public float LevelTime;
    public bool isTimeBased;
    public string Instruction;
}
