using UnityEngine;

public class GameQuit : MonoBehaviour 
{
    public GameObject quitCanvas;
    private float timeScale;

	void Start () 
	{
        quitCanvas.SetActive(false);
	}
	
	void Update () 
	{
        if (Input.GetKeyDown(KeyCode.Escape) && !quitCanvas.activeSelf)
        {
            quitCanvas.SetActive(true);
            // A zero time scale also halts the time bar and the sequence playback until
            // NotQuitGame restores the scale from before, so a game over stays frozen.
            timeScale = Time.timeScale;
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
        Time.timeScale = timeScale;
    }
}
