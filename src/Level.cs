/*
 * Tracks zombies per row and those of the current wave, and drives the spawner: Start sets the
 * singleton, builds the row lists and starts spawning, and Update requests the next wave once
 * every registered zombie of the current wave has been deleted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Level : MonoBehaviour
{
    public const float TopLeftX = 0f;
    public const float TopRightX = 9f;
    public const int BoardHeight = 5;

    public static Level singleton;

    public LevelSO levelData;
    public ZombieSpawner spawner;
    public Text alert;

    public List<Zombie>[] zombies;
    private List<Zombie> wave;

    /// <summary>
    /// Row 0 lies at y 0 and each further row one unit lower, so row 4 is at y -4.
    /// </summary>
    public static float GetRow(int row) => -row;

    void Start()
    {
        singleton = this;
        zombies = new List<Zombie>[BoardHeight];
        for (int i = 0; i < BoardHeight; i++)
        {
            zombies[i] = new List<Zombie>();
        }
        spawner.StartSpawning(levelData);
    }

    void Update()
    {
        // Clearing wave first means the spawner is asked once per finished wave; null means no
        // wave is being waited on.
        if (wave != null && wave.Count == 0)
        {
            wave = null;
            spawner.SpawnNextWave();
        }
    }

    public static void DeleteZombie(Zombie zombie)
    {
        singleton.zombies[zombie.row].Remove(zombie);
        singleton.wave?.Remove(zombie);
    }

    public static void RegisterZombiesInWave(List<Zombie> zombies)
    {
        // Zombies that died before the registration are left out.
        singleton.wave = zombies.FindAll(z => singleton.zombies[z.row].Contains(z));
    }

    public static void DisplayAlert(string text, float seconds)
    {
        singleton.alert.text = text;
        singleton.StartCoroutine(singleton.ClearAlert(seconds));
    }

    IEnumerator ClearAlert(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        alert.text = "";
    }
}
