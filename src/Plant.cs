/*
 * Plant health: damage lowers hp, and at zero or less the plant's object is destroyed.
 */
using UnityEngine;

public class Plant : MonoBehaviour
{
    public int hp = 300;
    public bool invinsible;

    public void TakeDamage(int amount)
    {
        hp -= amount;
        if (hp <= 0)
        {
            Destroy(gameObject);
        }
    }
}
