/*
 * Drives a single zombie. It walks left each frame while Moving, stops to bite a plant it touches,
 * and walks on when that plant's collider leaves. Hits go either to its armour component or to its
 * own hp. Collision callbacks switch the state field, and the EatPlant coroutine keeps running
 * only while that state stays Eating. A chill halves speed for ten seconds through a restartable
 * timer coroutine. The shared col field is the tint that Flash restores after each red hit flash.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Zombie : MonoBehaviour
{
    private enum ZombieState
    {
        Moving,
        Stopped,
        Eating
    }

    private enum EffectsState
    {
        Normal,
        Chilled
    }

    public int maxHp = 200;
    public int hp;
    public int damage = 100;

    public float speed = 5f;
    private float currentSpeed;

    public int row;

    private SpriteRenderer sr;
    private Color col;

    public Sprite fullhealth;
    public Sprite halfhealth;

    //--------- Armor ---------//
    private ArmouredZombie armor;
    public bool hasArmor;

    //--------- Effects ---------//
    private EffectsState currentState;

    /// <summary>
    /// Starts as Moving, because that is the enum's first member and so the field's default value.
    /// </summary>
    private ZombieState state;
    private Coroutine timer;

    public void Stall()
    {
        state = ZombieState.Stopped;
    }

    public void StartAttack(Plant plant)
    {
        Stall();
        state = ZombieState.Eating;
        StartCoroutine(EatPlant(plant));
    }

    // Start is called before the first frame update
    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        col = sr.color;
        hp = maxHp;
        currentSpeed = speed;

        // Armour is looked up only once, here; while hasArmor is true, every hit goes to the
        // armour instead of hp.
        hasArmor = TryGetComponent(out armor);
    }

    bool Moving => state == ZombieState.Moving;

    void Update()
    {
        if (!Moving) return;
        //Move the zombie
        transform.Translate(new Vector3(-currentSpeed * Time.deltaTime, 0, 0));

        // Two units past the board's left edge the zombie is off the lawn, so it is taken out of
        // its row list as well as destroyed.
        if (transform.position.x < Level.TopLeftX - 2)
        {
            Level.singleton.zombies[row].Remove(this);
            Destroy(gameObject);
        }
    }

    IEnumerator EatPlant(Plant plant)
    {
        // Damage lands at once and then every second until the plant dies or the state leaves
        // Eating, e.g. when OnTriggerExit2D sets Moving.
        while (state == ZombieState.Eating && plant.hp > 0)
        {
            plant.TakeDamage(damage);
            yield return new WaitForSeconds(1f);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Plant")
        {
            Plant p = collision.gameObject.GetComponent<Plant>();
            if (p == null) return;
            // A zombie that is already eating ignores any further plants it touches.
            if (state == ZombieState.Eating) return;
            if (p.invinsible) return;
            StartAttack(p);
        }
        else if (collision.tag == "Lawnmower")
        {
            collision.GetComponent<Lawnmower>().Mow();
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Plant")
        {
            if (collision.gameObject.GetComponent<Plant>() == null) return;
            // Leaving Eating ends the EatPlant loop at its next check, and Update resumes movement
            // on the next frame.
            state = ZombieState.Moving;
        }
    }

    //Coroutine that will flash the zombie when they get shot
    protected IEnumerator Flash()
    {
        yield return new WaitForSeconds(.1f);
        sr.color = col;
    }

    //When the zombie gets shot
    protected void FlashDamage()
    {
        sr.color = Color.red;
        StartCoroutine(Flash());
    }

    public void TakeDamage(int amount)
    {
        FlashDamage();

        // Armour absorbs the whole hit and hp stays unchanged, although the red flash still plays.
        if (hasArmor)
        {
            armor.TakeDamage(amount);
            return;
        }

        hp -= amount;
        // With maxHp 200, a 100-damage hit leaves hp at 100 and switches to the half-health
        // sprite.
        if (hp <= 100)
        {
            sr.sprite = halfhealth;
        }
        if (hp <= 0)
        {
            Die();
        }
    }

    public void ApplyEffect(string effect)
    {
        if (effect == "chill")
        {
            if (currentState == EffectsState.Chilled)
            {
                // A repeat chill cancels the old timer, so the ten-second countdown restarts and
                // an earlier timer cannot end the new chill early.
                StopCoroutine(timer);
            }

            currentState = EffectsState.Chilled;
            // A speed of 5 becomes 2.5 while chilled.
            currentSpeed = speed / 2;
            // Only col changes here, so the sprite turns cyan when Flash next restores col;
            // RemoveEffects sets the colour back to white directly.
            col = Color.cyan;
            timer = StartCoroutine(RemoveEffects());
        }
    }

    private IEnumerator RemoveEffects()
    {
        yield return new WaitForSeconds(10f);
        currentState = EffectsState.Normal;
        currentSpeed = speed;
        col = Color.white;
        sr.color = col;
    }

    public void Die()
    {
        // Stops the flash, eating and chill coroutines before the component and object are
        // destroyed.
        StopAllCoroutines();
        Level.DeleteZombie(this);
        Destroy(this);
        Destroy(gameObject);
    }
}
