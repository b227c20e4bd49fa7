// The start, doing what the Unity player would: it loads the splash scene, builds the game scene
// when the level "game" is asked for, runs about 30 frames a second, presses what typed commands
// name, and writes a line after each frame in which what is shown changed.
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

BlockingCollection<string> commands = new BlockingCollection<string>();
new Thread(() =>
{
    string line;
    while ((line = Console.ReadLine()) != null)
    {
        commands.Add(line.Trim());
    }
    commands.CompleteAdding();
}) { IsBackground = true }.Start();

Scene scene = Scene.Splash();
string shown = null;
while (!Application.quitting && !commands.IsCompleted)
{
    while (commands.TryTake(out string command))
    {
        if (!scene.Press(command))
        {
            Console.WriteLine("nothing to press: " + command);
        }
    }
    if (Application.levelToLoad == "game")
    {
        scene = Scene.Game();
    }
    Application.RunFrame(1.0f / 30);
    string screen = scene.Screen();
    if (screen != shown)
    {
        shown = screen;
        Console.WriteLine(shown);
    }
    Thread.Sleep(33);
}
