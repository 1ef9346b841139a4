/*
 * Zombie armour: damage lowers armourHp, and at zero or less it clears hasArmor and removes
 * itself.
 */
using UnityEngine;

public class ArmouredZombie : MonoBehaviour
{
    public int armourHp = 300;

    public void TakeDamage(int amount)
    {
        armourHp -= amount;
        if (armourHp <= 0)
        {
            GetComponent<Zombie>().hasArmor = false;
            Destroy(this);
        }
    }
}
