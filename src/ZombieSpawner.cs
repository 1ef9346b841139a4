/*
 * Spawns a level's waves one at a time. StartSpawning stores the level data and, if spawnZombies
 * is set, starts the first wave; each later SpawnNextWave call starts the next one. A wave
 * coroutine places each zombie at the right edge in a random row and adds it to Level's row list.
 * Once the whole group has appeared, it hands the group to Level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZombieSpawner : MonoBehaviour
{
    public float spawnSpeed;
    public bool spawnZombies;
    public Zombie flagzombie;
    private LevelSO currentLevelData;

    public bool finishedSpawning;

    /// <summary>
    /// Index of the next wave in currentLevelData.waves.
    /// </summary>
    private int counter;

    void Start()
    {
    }

    IEnumerator SpawnWave(Wave wave, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        List<Zombie> zombies = new List<Zombie>();
        if (wave.isFlag)
        {
            int row = Random.Range(0, Level.BoardHeight);
            Zombie z = Instantiate(flagzombie, new Vector3(Level.TopRightX, Level.GetRow(row)), Quaternion.identity);
            z.row = row;
            Level.singleton.zombies[row].Add(z);
            zombies.Add(z);
            // A flag wave of four zombies waits 3 s for the alert, 2 s after the flag zombie, then
            // 4 × 0.75 s, so it is registered about 8 s after SpawnNextWave.
            yield return new WaitForSeconds(2f);
        }
        foreach (Zombie zombie in wave.zombies)
        {
            int randomRow = Random.Range(0, Level.BoardHeight);
            Zombie z = Instantiate(zombie, new Vector3(Level.TopRightX, Level.GetRow(randomRow)), Quaternion.identity);
            z.row = randomRow;
            Level.singleton.zombies[randomRow].Add(z);
            zombies.Add(z);
            yield return new WaitForSeconds(0.75f);
        }
        Level.RegisterZombiesInWave(zombies);

    }

    public void SpawnNextWave()
    {
        // Once every wave has been started, further calls only set finishedSpawning.
        if (counter == currentLevelData.waves.Count)
        {
            finishedSpawning = true;
            return;
        }
        Wave wave = currentLevelData.waves[counter];
        float wait = 0f;
        if (wave.isFlag)
        {
            Level.DisplayAlert("A huge wave of zombies is approaching", 3f);
            wait = 3f;
        }
        StartCoroutine(SpawnWave(wave, wait));
        counter++;
    }

    public void StartSpawning(LevelSO levelData)
    {
        currentLevelData = levelData;
        if (!spawnZombies) return;
        SpawnNextWave();
    }
}
