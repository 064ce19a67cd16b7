// The tests' base: a fresh engine with the player's scenes, and the player's own commands with the log they print.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class PlayTest
{
    protected PlayTest()
    {
        // Resetting the host before registering scenes gives each test fresh state.
        Host.Reset();
        Scenes.Register();
    }

    protected static string Run(params string[] lines)
    {
        var log = new StringWriter();
        var console = Console.Out;
        Console.SetOut(log);
        try
        {
            foreach (var line in lines)
            {
                Program.Execute(line);
            }
        }
        finally
        {
            // The console is process-wide, so it is restored even when a command throws.
            Console.SetOut(console);
        }
        return log.ToString();
    }
}
