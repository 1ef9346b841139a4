// The example scene: builds in code what the Unity scene would hold, then runs its frames.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Scene objects get a tag, a position, a collider and a sprite renderer; with prefab true the
    /// object stays out of the engine's live list, so it gets no Start, Update or trigger calls and
    /// only serves as a template.
    /// </summary>
    public static GameObject Make(string tag, float x, float y, bool prefab = false)
    {
        GameObject g = new GameObject(prefab) { tag = tag };
        g.transform.position = new Vector3(x, y);
        g.AddComponent<Collider2D>();
        g.AddComponent<SpriteRenderer>();
        return g;
    }

    /// <summary>
    /// The armour component is added before Zombie, so on an armoured prefab it comes first in the
    /// component list and is sent engine messages first.
    /// </summary>
    public static Zombie Prefab(bool armoured = false)
    {
        GameObject g = Make("Zombie", 0, 0, true);
        if (armoured) g.AddComponent<ArmouredZombie>();
        Zombie z = g.AddComponent<Zombie>();
        z.speed = 1f;
        return z;
    }

    /// <summary>
    /// Reset comes first so objects and coroutines of an earlier scene stop running; Level.Start,
    /// which sets Level.singleton, runs only on the next Engine.Run.
    /// </summary>
    public static Level Build(bool spawnZombies, params Wave[] waves)
    {
        Engine.Reset();
        GameObject g = new GameObject();
        Level level = g.AddComponent<Level>();
        level.alert = g.AddComponent<Text>();
        level.spawner = g.AddComponent<ZombieSpawner>();
        level.spawner.spawnZombies = spawnZombies;
        level.spawner.flagzombie = Prefab();
        level.levelData = new LevelSO { waves = new List<Wave>(waves) };
        return level;
    }

    public static List<Zombie> Zombies() => Level.singleton.zombies.SelectMany(row => row).ToList();

    static void Main()
    {
        Level level = Build(true, new Wave { zombies = new List<Zombie> { Prefab(), Prefab(true) } },
            new Wave { isFlag = true, zombies = new List<Zombie> { Prefab() } });
        List<Plant> plants = new List<Plant>();
        for (int row = 0; row < Level.BoardHeight; row++)
        {
            plants.Add(Make("Plant", 3, Level.GetRow(row)).AddComponent<Plant>());
            // Each row gets a plant at x 3 and a lawnmower one unit left of the board, at x -1.
            Make("Lawnmower", Level.TopLeftX - 1, Level.GetRow(row)).AddComponent<Lawnmower>().row = row;
        }
        for (int second = 1; second <= 30; second++)
        {
            Engine.Run(1);
            Console.WriteLine($"{second} s: {level.alert.text}");
            Zombies().ForEach(z => Console.WriteLine($"  zombie row {z.row} x {z.transform.position.x:0.0} hp {z.hp}"));
            Console.WriteLine("  plants hp: " + string.Join(", ", plants.ConvertAll(p => p.hp)));
        }
    }
}
