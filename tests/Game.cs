using System;
using System.IO;
using System.Text.RegularExpressions;
using DefaultNamespace;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in is static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game scene that play/ builds, as the start does, and reads what the scripts did.
/// </summary>
public static class Game
{
    private static StringWriter _log;

    /// <summary>Loads the game scene and runs its first frame; the spawner waits unless asked.</summary>
    public static void Load(bool spawning = false)
    {
        GameScenes.Register();
        Input.ResetInputAxes();
        Console.SetOut(_log = new StringWriter());
        SceneManager.LoadScene(1);
        EnemySpawner.Instance.isGameStarted = spawning;
        Frame();
    }

    public static void Frame() => Engine.RunFrame(1 / 60f);

    public static void Wait(float seconds) => GameScenes.Wait(seconds);

    /// <summary>A key or button pressed and held from the next frame.</summary>
    public static void Press(string name) => Input.SetKey(name, true);

    public static void Release(string name) => Input.SetKey(name, false);

    public static Player PlayerUnit => Object.FindObjectOfType<Player>();

    public static float PlayerHealth => Field<float>(PlayerUnit, "health");

    public static T[] All<T>() where T : Object => Object.FindObjectsOfType<T>();

    public static BaseEnemy Spawn(Func<EnemySpawner, GameObjectPool> pool, float x, float y) =>
        EnemySpawner.Instance.SpawnEnemy(new Vector2(x, y), pool(EnemySpawner.Instance));

    public static string State(BaseEnemy enemy) => Field<EnemyStateMachine>(enemy, "_stateMachine").GetCurrentState().Id;

    public static int Logged(string text) => Regex.Matches(_log.ToString(), Regex.Escape(text)).Count;

    public static T Field<T>(object target, string name) => (T)GameScenes.Field(target, name).GetValue(target);
}
