/*
 * Each test gets a fresh game scene from the field initializer, resets the static time scale, quit
 * flag and stored bests, and captures console output so logged sounds, ads and screens can be
 * counted. Run advances whole frames, Watch plays frames through a playback while reading the
 * lights, and Play starts a game and watches its first playback.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in's state is static, as Unity's is.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The real scripts in the start's own game scene, run in frames of 0.05 s and watched as a player
// watches the screen.
public class GameTests
{
    /// <summary>
    /// Prefixes of the light objects and also the press commands.
    /// </summary>
    static readonly string[] colours = { "blue", "yellow", "red", "green" };
    Scene scene = Scene.Game();
    StringWriter output = new StringWriter();
    float watched;
    int flashes;

    public GameTests()
    {
        // These values are static and would otherwise carry over from the previous test.
        Time.timeScale = 1.0f;
        Application.quitting = false;
        PlayerPrefs.SetInt("BestRound", 0);
        PlayerPrefs.SetInt("BestPoint", 0);
        Console.SetOut(output);
        // Two frames, so the scripts' Start methods have run before a test begins.
        Run(0.1f);
    }

    void Run(float seconds)
    {
        // Rounds the frame count so 0.1 / 0.05 gives 2 frames even if the float division lands
        // just under; 2.9 s is 58 frames.
        for (int frame = 0; frame < Math.Round(seconds / 0.05f); frame++)
        {
            Application.RunFrame(0.05f);
        }
    }

    int Count(string line)
    {
        // Counts whole output lines equal to the text, because the newline must follow it.
        return output.ToString().Split(line + Environment.NewLine).Length - 1;
    }

    // Runs frames until the field takes input again, reading the colours off the lights that come on
    // one at a time, and counting the flashes of all four.
    List<string> Watch()
    {
        List<string> seen = new List<string>();
        int lastLit = 0;
        watched = 0;
        flashes = 0;
        // At least one frame runs, since the field still shows right after "play"; the cap of 1000
        // frames is 50 seconds.
        for (int frame = 0; frame < 1000 && (frame == 0 || !scene.Shown("gameField")); frame++)
        {
            Application.RunFrame(0.05f);
            watched += 0.05f;
            string[] lit = colours.Where(c => scene.Shown(c + "Button")).ToArray();
            // A colour is read only when exactly one light comes on after a frame with none, so a
            // light held over several frames counts once and a four-light flash is never read as a
            // colour.
            if (lit.Length == 1 && lastLit == 0)
            {
                seen.Add(lit[0]);
            }
            // A flash counts once, on the frame all four lights first show.
            flashes += lit.Length == 4 && lastLit != 4 ? 1 : 0;
            lastLit = lit.Length;
        }
        return seen;
    }

    List<string> Play()
    {
        scene.Press("play");
        return Watch();
    }

    [Fact]
    public void TheSplashLoadsTheGameAfterThreeSeconds()
    {
        scene = Scene.Splash();
        Run(2.9f);
        Assert.Null(Application.levelToLoad);
        // 62 frames in all, 3.1 s, past the three seconds.
        Run(0.2f);
        Assert.Equal("game", Application.levelToLoad);
    }

    [Fact]
    public void PlayShowsTheGamePanelAndStartsTheGame()
    {
        Assert.Equal("shown: disablePlaybutton", scene.Screen());
        Assert.True(scene.Press("play"));
        Assert.StartsWith("shown: beginGame gameField |", scene.Screen());
        Run(0.05f);
        // One frame later the field is hidden while the sequence plays.
        Assert.False(scene.Shown("gameField"));
    }

    [Fact]
    public void InfoShowsTheInfoPanelAndBackHidesIt()
    {
        Assert.True(scene.Press("info"));
        Assert.True(scene.Shown("info"));
        Assert.True(scene.Press("back"));
        Assert.False(scene.Shown("info"));
    }

    [Fact]
    public void EscapeAsksToQuitAndStopsTime()
    {
        // The key acts only in the next frame, so a frame runs before checking.
        scene.Press("esc");
        Run(0.05f);
        Assert.True(scene.Shown("quitCanvas"));
        Assert.Equal(0.0f, Time.timeScale);
        Assert.True(scene.Press("no"));
        Assert.False(scene.Shown("quitCanvas"));
        Assert.Equal(1.0f, Time.timeScale);
        scene.Press("esc");
        Run(0.05f);
        Assert.True(scene.Press("yes"));
        Assert.True(Application.quitting);
    }

    [Fact]
    public void APlaybackShowsFourColoursWithTheirSound()
    {
        scene.Press("play");
        Run(1.4f);
        Assert.DoesNotContain("Button", scene.Screen());
        Assert.Equal(4, Watch().Count);
        Assert.InRange(1.4f + watched, 4.3f, 4.4f);
        Assert.Equal(4, Count("sound: pickUp"));
    }

    [Fact]
    public void RepeatingTheSequenceScoresAndPlaysItOneColourLonger()
    {
        List<string> sequence = Play();
        int pressed = 0;
        // Runs at least one round and goes on until a sequence holds all four colours, at most 29
        // rounds.
        for (int round = 1; round == 1 || (sequence.Distinct().Count() < 4 && round < 30); round++)
        {
            foreach (string colour in sequence)
            {
                Assert.True(scene.Press(colour));
            }
            pressed += sequence.Count;
            List<string> next = Watch();
            Assert.Equal(sequence, next.Take(sequence.Count));
            Assert.Equal(sequence.Count + 1, next.Count);
            Assert.Equal(2, flashes);
            Assert.Equal("" + round, scene.game.roundText.text);
            // Ten points per correct press summed over rounds: 4 presses give 40, then 5 more give
            // 90.
            Assert.Equal("" + 10 * pressed, scene.game.pointsText.text);
            sequence = next;
        }
        Assert.Equal(4, sequence.Distinct().Count());
    }

    [Fact]
    public void AWrongFirstPressEndsTheGame()
    {
        List<string> sequence = Play();
        scene.Press(colours.First(c => c != sequence[0]));
        Run(0.1f);
        Assert.True(scene.Shown("gameOver"));
        Assert.Equal(0.0f, Time.timeScale);
        Assert.Equal(1, Count("sound: wrong"));
        Assert.Equal(1, Count("ad: interstitial YOUR_AD_UNIT_ID shown, keywords game"));
        Assert.Equal("0", scene.game.roundText.text);
    }

    [Fact]
    public void AWrongPressLaterKeepsOnlyTheBestsItBeatsAndLaterPressesChangeNothing()
    {
        // One correct press scores 10, beating the best of 5; the round stays 0 and keeps the best
        // of 3.
        PlayerPrefs.SetInt("BestRound", 3);
        PlayerPrefs.SetInt("BestPoint", 5);
        List<string> sequence = Play();
        scene.Press(sequence[0]);
        scene.Press(colours.First(c => c != sequence[1]));
        Run(0.1f);
        Assert.True(scene.Shown("gameOver"));
        Assert.Equal("10", scene.game.pointsText.text);
        Assert.Equal("3", scene.game.bestRoundText.text);
        Assert.Equal("10", scene.game.bestPointsText.text);
        string screen = scene.Screen();
        // Presses after game over change neither the screen nor the count of wrong sounds.
        foreach (string colour in colours)
        {
            scene.Press(colour);
        }
        Run(0.1f);
        Assert.Equal(screen, scene.Screen());
        Assert.Equal(1, Count("sound: wrong"));
    }

    [Fact]
    public void TheTimeBarDrainsInTenSecondsAndThenEndsTheGame()
    {
        Play();
        Run(5.0f);
        Assert.InRange(scene.game.timeBar.fillAmount, 0.49f, 0.51f);
        // Ten seconds are not over at 9.8 s but are at 10.2 s.
        Run(4.8f);
        Assert.False(scene.Shown("gameOver"));
        Run(0.4f);
        Assert.True(scene.Shown("gameOver"));
    }

    [Fact]
    public void TheBarTurnsFromGreenTowardYellowThenRed()
    {
        Play();
        Run(2.0f);
        Assert.Equal(Color.green, scene.game.timeBar.color);
        Run(3.0f);
        Color yellowish = scene.game.timeBar.color;
        Assert.True(yellowish.r > 0.5f && yellowish.g > 0.8f);
        Run(3.0f);
        Assert.True(scene.game.timeBar.color.g < 0.7f);
    }

    [Fact]
    public void EscapeFreezesThePlaybackAndTheBarUntilNo()
    {
        scene.Press("play");
        Run(1.0f);
        scene.Press("esc");
        // Ten paused seconds show no lights and keep the field hidden; after "no" the playback
        // still shows all four colours.
        Run(10.0f);
        Assert.DoesNotContain("Button", scene.Screen());
        Assert.False(scene.Shown("gameField"));
        scene.Press("no");
        Assert.Equal(4, Watch().Count);
        Run(2.0f);
        scene.Press("esc");
        Run(10.0f);
        // Two running seconds leave 0.8 despite ten paused ones; one more second drains it to 0.7.
        Assert.InRange(scene.game.timeBar.fillAmount, 0.79f, 0.81f);
        scene.Press("no");
        Run(1.0f);
        Assert.InRange(scene.game.timeBar.fillAmount, 0.69f, 0.71f);
    }

    [Fact]
    public void PlayAgainStartsAFreshGameWithANewAd()
    {
        List<string> sequence = Play();
        scene.Press(sequence[0]);
        scene.Press(colours.First(c => c != sequence[1]));
        // gameOver shows at once after the wrong press, with no frame run, so "again" can be
        // pressed.
        Assert.True(scene.Press("again"));
        Assert.Equal(1.0f, Time.timeScale);
        Assert.False(scene.Shown("gameOver"));
        sequence = Watch();
        Assert.Equal(4, sequence.Count);
        Assert.Equal("0", scene.game.pointsText.text);
        scene.Press(colours.First(c => c != sequence[0]));
        Assert.Equal(2, Count("ad: interstitial YOUR_AD_UNIT_ID shown, keywords game"));
    }

    [Fact]
    public void ThePlayingScreenIsLoggedOnceTheGameRuns()
    {
        // A second of menu logs no Playing screen; it is logged once play starts.
        Run(1.0f);
        Assert.Equal(0, Count("analytics: screen Playing"));
        Play();
        Assert.Equal(1, Count("analytics: screen Playing"));
    }
}
