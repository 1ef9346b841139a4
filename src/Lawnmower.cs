/*
 * Kills each zombie of its row, iterating a copy, then destroys itself, so it mows once.
 */
using UnityEngine;

public class Lawnmower : MonoBehaviour
{
    public int row;

    public void Mow()
    {
        foreach (Zombie zombie in Level.singleton.zombies[row].ToArray())
        {
            zombie.Die();
        }
        Destroy(gameObject);
    }
}
