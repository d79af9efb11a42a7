using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine, the prefs and the leaderboard are kept in static state, as in one running program.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A new run of the example program, driven as a user drives it.</summary>
public abstract class Play
{
    readonly StringWriter printed = new StringWriter();
    readonly Game game;

    protected Play()
    {
        Console.SetOut(printed);
        game = new Game();
    }

    /// <summary>Runs the commands and returns what the program printed meanwhile.</summary>
    protected string Run(params string[] commands)
    {
        printed.GetStringBuilder().Clear();
        foreach (string command in commands) game.Run(command);
        return printed.ToString();
    }

    protected static GameObject Obj(string name) => Engine.Find(name);
    protected static T Get<T>(string name) => Engine.Find(name).GetComponent<T>();
    protected static Vector3 At(string name) => Engine.Find(name).transform.position;
    protected static bool In(string name, string state) => Get<Animator>(name).GetCurrentAnimatorStateInfo(0).IsName(state);
}
