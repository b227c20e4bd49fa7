// Stand-in for the analytics script: no server is asked, so a screen that differs from the last
// one logged is written as a line.
using System;
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour
{
    public static GoogleAnalytics instance;
    string screen;

    public GoogleAnalytics()
    {
        instance = this;
    }

    public void LogScreen(string name)
    {
        if (name != screen)
        {
            screen = name;
            Console.WriteLine("analytics: screen " + name);
        }
    }
}
