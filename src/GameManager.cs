/*
 * Runs scene-wide game flow. It switches cameras and, two seconds later, shows the failed or win
 * screen; it also reloads or loads scenes, quits, and pauses by setting the time scale. Enemies
 * call GameOver and the player calls Win.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cinemachine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public CinemachineVirtualCamera failedCamera;
    public GameObject mainCamera;
    public GameObject winCamera;
    public GameObject introCamera;
    public GameObject failedScreen;
    public GameObject winScreen;

    private Player playerScript;

    // Use this for initialization
    void Start()
    {
        // Time.timeScale carries over between scene loads, so it is reset here in case Pause left
        // it at 0.
        Time.timeScale = 1;
        if (GameObject.FindGameObjectWithTag("Player"))
        {
            playerScript = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        }

        if (winCamera)
        {
            winCamera.SetActive(false);
        }

        if (introCamera)
        {
            StartCoroutine(playerCam());
        }
    }

    public void GameOver(Transform enemy)
    {
        // The failed camera follows the enemy that found the player, and disabling the player
        // script stops all input.
        failedCamera.Follow = enemy;

        mainCamera.SetActive(false);
        StartCoroutine(ShowScreen(failedScreen));

        playerScript.enabled = false;
    }

    IEnumerator ShowScreen(GameObject screen)
    {
        // WaitForSeconds uses scaled time, so the screen does not appear while the game is paused.
        yield return new WaitForSeconds(2);
        screen.SetActive(true);
    }


    public void Win()
    {
        winCamera.SetActive(true);
        StartCoroutine(ShowScreen(winScreen));
    }


    public void Restart()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void LoadLevel(int i)
    {
        SceneManager.LoadScene(i);
    }

    public void QuitApp()
    {
        Application.Quit();
    }

    IEnumerator playerCam()
    {
        yield return new WaitForSeconds(2);
        introCamera.SetActive(false);
    }

    public void Pause()
    {
        Time.timeScale = 0;
    }

    public void Resume()
    {
        Time.timeScale = 1;
    }
}
