/*
 * Switches menu panels: hides the game panel at start, shows it and hides the play button on Play,
 * and shows or hides info.
 */
using UnityEngine;

public class BeginGame : MonoBehaviour 
{
    public GameObject beginGame, info, disablePlaybutton;
	
    void Start () 
	{
        beginGame.SetActive(false);
    }
	
    void Update () 
	{
    }

    public void Play()
    {
        beginGame.SetActive(true);
        disablePlaybutton.SetActive(false);
    }
    public void BackPlay()
    {
        info.SetActive(false);
    }
    public void Info()
    {
        info.SetActive(true);
    }
}
