// The game's two scenes as the editor lays them out: their objects, the scripts on them with their
// fields wired, and the buttons, each pressed by a typed command while the object it sits on shows.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One scene's named objects and buttons; creating one resets the engine's behaviour list, so
/// RunFrame drives only the scripts added to this scene.
/// </summary>
public class Scene
{
    public Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();
    public GameSystem game;
    /// <summary>
    /// Parent of each object made through Add, null at the top level; Shown climbs this chain, so
    /// an object counts as shown only while it and every ancestor is active.
    /// </summary>
    Dictionary<GameObject, GameObject> parents = new Dictionary<GameObject, GameObject>();
    /// <summary>
    /// Command name to the object that must show for the press to count, and the action it runs.
    /// </summary>
    Dictionary<string, (GameObject on, Action press)> buttons = new Dictionary<string, (GameObject on, Action press)>();

    /// <summary>
    /// Clearing behaviours stops the previous scene's scripts from getting frames; resetting
    /// levelToLoad stops the host loop from building the game scene again on every later frame.
    /// </summary>
    Scene()
    {
        Application.behaviours.Clear();
        Application.levelToLoad = null;
    }

    public static Scene Splash()
    {
        Scene scene = new Scene();
        scene.Add("splash", null, true).AddComponent<SplashScreen>();
        return scene;
    }

    public static Scene Game()
    {
        Scene scene = new Scene();
        // beginGame carries BeginGame and GameSystem and is the parent of the field, the four
        // lights and gameOver, so hiding it hides the whole game panel.
        GameObject beginGame = scene.Add("beginGame", null, true);
        BeginGame menu = beginGame.AddComponent<BeginGame>();
        GameSystem game = scene.game = beginGame.AddComponent<GameSystem>();
        // canvas and GoogleAnalytics are made directly, not through Add, so they stay active and
        // never appear in Screen, but their scripts still run.
        GameQuit quit = new GameObject("canvas").AddComponent<GameQuit>();
        new GameObject("GoogleAnalytics").AddComponent<GoogleAnalytics>();
        menu.beginGame = beginGame;
        menu.info = scene.Add("info", null, false);
        menu.disablePlaybutton = scene.Add("disablePlaybutton", null, true);
        quit.quitCanvas = scene.Add("quitCanvas", null, true);
        game.gameField = scene.Add("gameField", beginGame, true);
        game.blueButton = scene.Add("blueButton", beginGame, false);
        game.yellowButton = scene.Add("yellowButton", beginGame, false);
        game.redButton = scene.Add("redButton", beginGame, false);
        game.greenButton = scene.Add("greenButton", beginGame, false);
        game.gameOver = scene.Add("gameOver", beginGame, false);
        game.roundText = new Text();
        game.pointsText = new Text();
        game.bestRoundText = new Text();
        game.bestPointsText = new Text();
        game.TimerText = new Text();
        game.timeBar = new Image();
        game.pickUp = new AudioClip { name = "pickUp" };
        game.wrong = new AudioClip { name = "wrong" };
        game.nextLevel = new AudioClip { name = "nextLevel" };
        // A colour press needs gameField, which also needs beginGame active; "play" and "info"
        // need disablePlaybutton.
        scene.buttons["play"] = (menu.disablePlaybutton, menu.Play);
        scene.buttons["info"] = (menu.disablePlaybutton, menu.Info);
        scene.buttons["back"] = (menu.info, menu.BackPlay);
        scene.buttons["blue"] = (game.gameField, game.Blau);
        scene.buttons["yellow"] = (game.gameField, game.Gelb);
        scene.buttons["red"] = (game.gameField, game.Rot);
        scene.buttons["green"] = (game.gameField, game.Gruen);
        scene.buttons["again"] = (game.gameOver, game.PlayAgain);
        scene.buttons["yes"] = (quit.quitCanvas, quit.QuitGame);
        scene.buttons["no"] = (quit.quitCanvas, quit.NotQuitGame);
        return scene;
    }

    /// <summary>
    /// Registers by name, so a repeated name would replace the earlier entry in objects.
    /// </summary>
    GameObject Add(string name, GameObject parent, bool shown)
    {
        GameObject added = new GameObject(name);
        added.SetActive(shown);
        objects[name] = added;
        parents[added] = parent;
        return added;
    }

    /// <summary>
    /// An unknown name throws KeyNotFoundException from the dictionary.
    /// </summary>
    public bool Shown(string name)
    {
        return Shown(objects[name]);
    }

    bool Shown(GameObject shown)
    {
        return shown.activeSelf && (parents[shown] == null || Shown(parents[shown]));
    }

    // Escape is a key; every other command presses a button that shows.
    public bool Press(string command)
    {
        // Escape is only queued; GetKeyDown sees it in the next RunFrame, so it is accepted even
        // when no button shows.
        if (command == "esc")
        {
            Input.PressKey(KeyCode.Escape);
            return true;
        }
        // Unknown commands and buttons on hidden objects return false and run nothing.
        if (!buttons.TryGetValue(command, out var button) || !Shown(button.on))
        {
            return false;
        }
        button.press();
        return true;
    }

    // What the screen shows: the shown objects by name, then the game panel's texts and bar.
    public string Screen()
    {
        string line = "shown:";
        foreach (GameObject shown in objects.Values)
        {
            if (Shown(shown))
            {
                line += " " + shown.name;
            }
        }
        // The panel's texts appear only in the game scene while beginGame shows; for example a
        // half-drained green bar reads "bar 0.5 (0.0, 1.0, 0.0)".
        if (game != null && Shown(game.gameObject))
        {
            Color color = game.timeBar.color;
            line += string.Format(" | round {0} points {1} best round {2} best points {3} | time {4} bar {5:0.0} ({6:0.0}, {7:0.0}, {8:0.0})",
                game.roundText.text, game.pointsText.text, game.bestRoundText.text, game.bestPointsText.text,
                game.TimerText.text, game.timeBar.fillAmount, color.r, color.g, color.b);
        }
        return line;
    }
}
