using UnityEngine;

public class GameQuit : MonoBehaviour 
{
    public GameObject quitCanvas;

	void Start () 
	{
        quitCanvas.SetActive(false);
	}
	
	void Update () 
	{
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            quitCanvas.SetActive(true);
            // A zero time scale also halts the time bar and the sequence playback until
            // NotQuitGame restores 1.
            Time.timeScale = 0.0f;
        }
    }

    public void QuitGame()
    {
        Application.Quit();
    }
    public void NotQuitGame()
    {
        quitCanvas.SetActive(false);
        Time.timeScale = 1.0f;
    }
}
