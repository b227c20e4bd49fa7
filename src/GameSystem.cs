/*
 * Runs a color-memory round loop. The list holds the sequence as ints 1 to 4 (blue, yellow, red,
 * green); PressColor plays it back while the game field is hidden, and the four press handlers
 * check taps against it in order. A complete correct sequence goes to neueFarben, which appends
 * one color, raises the time bonus and replays. A wrong tap or an empty time bar goes to GameOver,
 * which clears the list, stores records in PlayerPrefs and freezes time, and PlayAgain starts a
 * fresh four-color game. An interstitial ad is requested with each new game and shown at game
 * over.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using GoogleMobileAds.Api;

public class GameSystem : MonoBehaviour 
{
    /// <summary>
    /// Holds boxed ints 1 to 4, one per color in play order; it grows by one each round and is
    /// emptied by GameOver.
    /// </summary>
    ArrayList list = new ArrayList();

    /// <summary>
    /// zahlIndex is the next list position the player must match and arrayLaenge counts correct
    /// presses this round; both move together and are set back to zero when a round starts.
    /// </summary>
    private int random, zahlIndex, arrayLaenge, rounds;

    public Text roundText, bestRoundText, pointsText, bestPointsText, TimerText;
    
    private int points = 0;

    public Image timeBar;

    /// <summary>
    /// timer is the bar fill, drained by 0.1 per second of scaled time; timerPlus is the bonus
    /// added to each refill and grows by 0.1 per round.
    /// </summary>
    private float timer = 1, timerPlus = 0.0f;

    public AudioClip pickUp, wrong, nextLevel;

    public GameObject blueButton, redButton, greenButton, yellowButton, gameOver, gameField;
    private Color green, yellow, red;

    InterstitialAd interstitial;

    /// <summary>
    /// The list is empty on first load, so this seeds the first sequence.
    /// </summary>
    void Start ()
    {
        if (list.Count == 0)
        {
            Color4Change();
        }
    }
	
	void Update () 
	{
        // Labels are rewritten every frame, so new best values show as soon as GameOver saves
        // them.
        bestRoundText.text = "" + PlayerPrefs.GetInt("BestRound");
        bestPointsText.text = "" + PlayerPrefs.GetInt("BestPoint");

        roundText.text = "" + rounds;
        pointsText.text = "" + points;
        
        Timebar();

        if (GoogleAnalytics.instance) // if exit the scene not analytics.
            GoogleAnalytics.instance.LogScreen("Playing");
    }

    /// <summary>
    /// Drains the bar only while the game field is shown, so it holds still during playback. A bar
    /// at 1.0 lasts ten seconds; with a bonus of 0.3 it starts at 1.3 and lasts thirteen.
    /// </summary>
    public void Timebar()
    {
        if (gameField.activeSelf)
        {
            timer -= 0.1f * Time.deltaTime;
            timeBar.fillAmount = timer;
        }
        // The cast truncates, so the label reads 1 while timer is from 1.0 up to below 2.0, and 0
        // below that.
        TimerText.text = "" + (int)timer;
        // The checks are not exclusive: at 0.2 all three lerps run in turn, ending toward red,
        // each using the timer itself as the blend factor. Above 1.0 no tint is applied.
        if (timer <= 1.0f)
        {
            timeBar.color = Color.Lerp(timeBar.color, Color.green, timer);
        }
        if (timer <= 0.6f)
        {
            timeBar.color = Color.Lerp(timeBar.color, Color.yellow, timer);
        }
        if (timer <= 0.3f)
        {
            timeBar.color = Color.Lerp(timeBar.color, Color.red, timer);
        }
        if (timer <= 0.0f)
        {
            // Clamping here and the reset to 1 inside GameOver keep this branch from firing again
            // on the next frame.
            timer = 0.0f;
            GameOver();
        }
    }

    public void Color4Change()
    {
        // Random.Range with int arguments excludes the upper bound, so each value is 1 to 4.
        random = Random.Range(1, 5);
        list.Add(random);
 
        random = Random.Range(1, 5);
        list.Add(random);
  
        random = Random.Range(1, 5);
        list.Add(random);

        random = Random.Range(1, 5);
        list.Add(random);

        // Playback and the ad request start together, so each new game also loads a fresh
        // interstitial.
        StartCoroutine(PressColor());
        RequestInterstitial();
    }
    /// <summary>
    /// Flashes all four buttons twice over 0.6 seconds; it runs alongside PressColor, whose 1.5
    /// second opening wait lets the flash end before playback.
    /// </summary>
    IEnumerator RightColor()
    {
        AudioSource.PlayClipAtPoint(nextLevel, transform.position, 1.0f);
        redButton.SetActive(true);
        blueButton.SetActive(true);
        yellowButton.SetActive(true);
        greenButton.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        redButton.SetActive(false);
        blueButton.SetActive(false);
        yellowButton.SetActive(false);
        greenButton.SetActive(false);
        yield return new WaitForSeconds(0.2f);
        redButton.SetActive(true);
        blueButton.SetActive(true);
        yellowButton.SetActive(true);
        greenButton.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        redButton.SetActive(false);
        blueButton.SetActive(false);
        yellowButton.SetActive(false);
        greenButton.SetActive(false);
    }
    public void GameOver()
    {
        AudioSource.PlayClipAtPoint(wrong, transform.position, 1.0f);
        gameOver.SetActive(true);
        // With the list empty, a further press indexes past its end and is caught in the handler,
        // and neueFarben returns early.
        list.Clear();
        if (gameOver.activeSelf)
        {
            if (rounds > PlayerPrefs.GetInt("BestRound"))
            {
                PlayerPrefs.SetInt("BestRound", rounds);
            }
            if (points > PlayerPrefs.GetInt("BestPoint"))
            {
                PlayerPrefs.SetInt("BestPoint", points);
            }
            ShowInterstitial();
            // A zero time scale also pauses WaitForSeconds in running coroutines and stops the bar
            // until PlayAgain sets it back to 1.
            Time.timeScale = 0.0f;
            // The bar and bonus are reset here rather than in PlayAgain, so the next game starts
            // with a full ten-second bar.
            timer = 1;
            timerPlus = 0.0f;
        }
    }    

    /// <summary>
    /// Lights one button with the pick-up sound for 0.6 seconds; PressColor waits for each of these
    /// to finish before the next color.
    /// </summary>
    IEnumerator RedOnOff()
    {
        redButton.SetActive(true);
        AudioSource.PlayClipAtPoint(pickUp, transform.position, 1.0f);
        yield return new WaitForSeconds(0.6f);
        redButton.SetActive(false);
    }
    IEnumerator GreenOnOff()
    {
        greenButton.SetActive(true);
        AudioSource.PlayClipAtPoint(pickUp, transform.position, 1.0f);
        yield return new WaitForSeconds(0.6f);
        greenButton.SetActive(false);
    }
    IEnumerator BlueOnOff()
    {
        blueButton.SetActive(true);
        AudioSource.PlayClipAtPoint(pickUp, transform.position, 1.0f);
        yield return new WaitForSeconds(0.6f);
        blueButton.SetActive(false);
    }
    IEnumerator YellowOnOff()
    {
        yellowButton.SetActive(true);
        AudioSource.PlayClipAtPoint(pickUp, transform.position, 1.0f);
        yield return new WaitForSeconds(0.6f);
        yellowButton.SetActive(false);
    }

    public void PlayAgain()
    {
        // Time must be unfrozen first, or the new playback's waits would never elapse. The old ad
        // is destroyed before Color4Change requests another.
        Time.timeScale = 1.0f;
        interstitial.Destroy();
        Color4Change();
        zahlIndex = 0;
        arrayLaenge = 0;
        rounds = 0;
        points = 0;
        gameOver.SetActive(false);
    }

    /// <summary>
    /// Hides the game field for the whole playback, which pauses the bar, then shows each color for
    /// 0.6 seconds with a 0.1 second gap. With four colors the field returns after about 1.5 + 4 ×
    /// 0.7 = 4.3 seconds.
    /// </summary>
    IEnumerator PressColor()
    {
        gameField.SetActive(false);
        yield return new WaitForSeconds(1.5f);
        foreach (int i in list)
        {
            switch (i)
            {
                case 4:
                    yield return StartCoroutine(GreenOnOff());
                    yield return new WaitForSeconds(0.1f);
                    break;

                case 3:
                    yield return StartCoroutine(RedOnOff());
                    yield return new WaitForSeconds(0.1f);
                    break;

                case 2:
                    yield return StartCoroutine(YellowOnOff());
                    yield return new WaitForSeconds(0.1f);
                    break;

                case 1:
                    yield return StartCoroutine(BlueOnOff());
                    yield return new WaitForSeconds(0.1f);
                    break;
                // Reached only for values outside 1 to 4, which the list never receives from
                // Random.Range(1, 5).
                default:
                    blueButton.SetActive(false);
                    redButton.SetActive(false);
                    greenButton.SetActive(false);
                    yellowButton.SetActive(false);
                    break;

            }
            blueButton.SetActive(false);
            redButton.SetActive(false);
            greenButton.SetActive(false);
            yellowButton.SetActive(false);
            // The bar refills after each shown color, with the round's bonus timerPlus on top.
            timer = 1.0f + timerPlus;
        }
        gameField.SetActive(true);
    }
    
    /// <summary>
    /// Replaces the interstitial field on each call and starts loading; ShowInterstitial shows it
    /// only once loading has finished.
    /// </summary>
    private void RequestInterstitial()
    {
        string adUnitId = "YOUR_AD_UNIT_ID";
        interstitial = new InterstitialAd(adUnitId);
        AdRequest request = createAdRequest();
        interstitial.LoadAd(request);
    }

    // Returns an ad request with custom ad targeting.
    private AdRequest createAdRequest()
    {
        return new AdRequest.Builder()
                .AddKeyword("game")
                .Build();
    }

    private void ShowInterstitial()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
    }

    public void neueFarben()
    {
        // The list is empty here only when a wrong first press made GameOver clear it in the same
        // handler. The game is over then, so no next round starts.
        if (list.Count == 0)
        {
            return;
        }
        // After three completed sequences rounds is 3, the list holds seven colors and the bar
        // refills to 1.3.
        StartCoroutine(RightColor());
        random = Random.Range(1, 5);
        list.Add(random);
        timerPlus += 0.1f;
        timer = 1.0f + timerPlus;
        arrayLaenge = 0;       
        zahlIndex = 0;
        rounds++;

        // Writes the whole sequence to the console, one value per entry.
        foreach (int i in list)
        {
            Debug.Log(i);
        }
        
        StartCoroutine(PressColor());
    }    
    
    /// <summary>
    /// Handles a press of color 1. With list [1, 3], a blue press matches list[0], moves both
    /// counters to 1 and adds 10 points; a correct red press then makes arrayLaenge equal 2 and
    /// starts the next round.
    /// </summary>
    public void Blau()
    {
        try
        {
            if (arrayLaenge <= list.Count)
            {
                // int.Equals(object) compares against the boxed entry and is true only for a boxed
                // int of the same value.
                if (1.Equals(list[zahlIndex]))
                {
                    zahlIndex++;
                    arrayLaenge++;
                    points += 10;
                    AudioSource.PlayClipAtPoint(pickUp, transform.position, 1.0f);
                }
                else
                {
                    GameOver();
                }
            }
            // After a wrong first press GameOver has emptied the list, so 0 equals 0 and
            // neueFarben is entered only to return at once.
            if (arrayLaenge == list.Count)
            {
                neueFarben();
            }
        }
        catch (System.ArgumentOutOfRangeException)
        {
            // An index past the end, as after GameOver emptied the list, makes the ArrayList
            // indexer throw; such a press is only logged.
            Debug.Log("Komplette Arrayliste durchgegangen");
        }
        
    }
    /// <summary>
    /// Handles a press of color 2 with the same steps as Blau.
    /// </summary>
    public void Gelb()
    {
        try
        {
            if (arrayLaenge <= list.Count)
            {
                if (2.Equals(list[zahlIndex]))
                {
                    zahlIndex++;
                    arrayLaenge++;
                    points += 10;
                    AudioSource.PlayClipAtPoint(pickUp, transform.position, 1.0f);
                }
                else
                {
                    GameOver();
                }
            }
            if (arrayLaenge == list.Count)
            {
                neueFarben();
            }
        }
        catch (System.ArgumentOutOfRangeException)
        {
            Debug.Log("Komplette Arrayliste durchgegangen");
        }
    }
    /// <summary>
    /// Handles a press of color 3 with the same steps as Blau.
    /// </summary>
    public void Rot()
    {
        try
        {
            if (arrayLaenge <= list.Count)
            {
                if (3.Equals(list[zahlIndex]))
                {
                    zahlIndex++;
                    arrayLaenge++;
                    points += 10;
                    AudioSource.PlayClipAtPoint(pickUp, transform.position, 1.0f);
                }
                else
                {
                    GameOver();
                }
            }
            if (arrayLaenge == list.Count)
            {
                neueFarben();
            }
        }
        catch (System.ArgumentOutOfRangeException)
        {
            Debug.Log("Komplette Arrayliste durchgegangen");
        }
    }
    /// <summary>
    /// Handles a press of color 4 with the same steps as Blau.
    /// </summary>
    public void Gruen()
    {
        try
        {
            if (arrayLaenge <= list.Count)
            {
                if (4.Equals(list[zahlIndex]))
                {
                    zahlIndex++;
                    arrayLaenge++;
                    points += 10;
                    AudioSource.PlayClipAtPoint(pickUp, transform.position, 1.0f);
                }
                else
                {
                    GameOver();
                }
            }
            if (arrayLaenge == list.Count)
            {
                neueFarben();
            }
        }
        catch (System.ArgumentOutOfRangeException)
        {
            Debug.Log("Komplette Arrayliste durchgegangen");
        }
    }
}
