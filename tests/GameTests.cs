/*
 * Tests the game through the stub engine; every test starts from a fresh scene with spawning off,
 * run for one second so Level.Start has set the singleton. Spawn and Walked drive a single zombie
 * in row 0. Tests run one at a time since engine and level state is static.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    public GameTests()
    {
        Program.Build(false, new Wave { zombies = new List<Zombie> { Program.Prefab() } });
        Engine.Run(1);
    }

    static Zombie Spawn(float x, bool armoured = false)
    {
        // The clone is live, unlike the prefab, and is put in row 0 by hand because the spawner is
        // off; the short run lets its Start happen.
        Zombie z = Object.Instantiate(Program.Prefab(armoured), new Vector3(x, 0), Quaternion.identity);
        Level.singleton.zombies[0].Add(z);
        Engine.Run(0.1f);
        return z;
    }

    static float Walked(Zombie z, float seconds)
    {
        float x = z.transform.position.x;
        Engine.Run(seconds);
        return x - z.transform.position.x;
    }

    [Fact]
    public void WavesFollowOneAnother()
    {
        Assert.Empty(Program.Zombies());
        Level level = Program.Build(true, new Wave { zombies = new List<Zombie> { Program.Prefab(), Program.Prefab() } },
            new Wave { isFlag = true, zombies = new List<Zombie>() });
        Engine.Run(0.7f);
        Zombie first = Assert.Single(Program.Zombies());
        first.Die();
        Engine.Run(1);
        // The alert stays unset while a zombie of the first wave is still alive.
        Assert.Null(level.alert.text);
        Assert.Single(Program.Zombies()).Die();
        Engine.Run(0.5f);
        Assert.Equal("A huge wave of zombies is approaching", level.alert.text);
        Engine.Run(3);
        Assert.Equal("", level.alert.text);
        Assert.Single(Program.Zombies()).Die();
        Engine.Run(3);
        Assert.True(level.spawner.finishedSpawning);
    }

    [Fact]
    public void ZombieWalksLeftThenLeavesTheBoard()
    {
        // At speed 1 the zombie walks 1 unit in a second from x 2, and four seconds later it has
        // left the board and its row.
        Assert.Equal(1, Walked(Spawn(2), 1), 2);
        Engine.Run(4);
        Assert.Empty(Program.Zombies());
    }

    [Fact]
    public void ZombieEatsPlantsButNotInvincibleOnes()
    {
        Zombie z = Spawn(5);
        Plant plant = Program.Make("Plant", 4, 0).AddComponent<Plant>();
        // Standing at about 4.9 next to the plant at 4, the zombie moves no further, and the plant
        // is down to 100 of its 300 hp.
        Assert.Equal(0, Walked(z, 1.1f), 1);
        Assert.Equal(100, plant.hp);
        Engine.Run(1.5f);
        Program.Make("Plant", 3, 0).AddComponent<Plant>().invinsible = true;
        Assert.Equal(1, Walked(z, 1), 2);
        z.StartAttack(plant = new GameObject().AddComponent<Plant>());
        Assert.Equal(200, plant.hp);
    }

    [Fact]
    public void LawnmowerKillsItsRowAndIsUsedUp()
    {
        Spawn(8);
        Spawn(0.5f);
        Program.Make("Lawnmower", -1, 0).AddComponent<Lawnmower>();
        Engine.Run(1);
        Assert.Empty(Program.Zombies());
        Spawn(0);
        Assert.Single(Program.Zombies());
    }

    [Fact]
    public void ArmourTakesDamageBeforeHp()
    {
        Zombie z = Spawn(5, true);
        z.halfhealth = new Sprite();
        z.TakeDamage(200);
        z.TakeDamage(100);
        Assert.Equal(200, z.hp);
        z.TakeDamage(100);
        Assert.Equal(z.halfhealth, z.GetComponent<SpriteRenderer>().sprite);
        z.TakeDamage(100);
        Assert.Empty(Program.Zombies());
    }

    [Fact]
    public void ChillHalvesSpeedForTenSecondsFromTheLastChill()
    {
        Zombie z = Spawn(20);
        SpriteRenderer sr = z.GetComponent<SpriteRenderer>();
        z.ApplyEffect("chill");
        z.TakeDamage(1);
        Assert.Equal(Color.red, sr.color);
        Assert.Equal(3, Walked(z, 6), 2);
        Assert.Equal(Color.cyan, sr.color);
        z.ApplyEffect("chill");
        // The second chill restarts the ten seconds: 7 s at 0.5 is 3.5, then 3 chilled seconds
        // (1.5) plus 1 normal second (1) give 2.5.
        Assert.Equal(3.5, Walked(z, 7), 2);
        Assert.Equal(2.5, Walked(z, 4), 1);
        Assert.Equal(Color.white, sr.color);
    }
}
