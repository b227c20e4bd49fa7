/*
 * Waits three seconds after start, then loads the "game" scene.
 */
using UnityEngine;
using System.Collections;

public class SplashScreen : MonoBehaviour {
    /// <summary>
    /// Unity runs this Start as a coroutine.
    /// </summary>
    IEnumerator Start() {
        yield return new WaitForSeconds(3);
        Application.LoadLevel("game");
    }
}
