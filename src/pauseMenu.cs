/*
 * Toggles a pause panel from Escape or MenuButton: Pause slides the panel in and then freezes
 * time, and Resume restores time and slides the panel out. GameIsPause is static, so it survives a
 * scene load; MainMenu resets it and the time scale on the way out.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class pauseMenu : MonoBehaviour
{
    public static bool GameIsPause = false;
    public GameObject pauseMenuUI;
    private AudioManager audioManager;

    private void Awake()
    {
        audioManager = GameObject.FindGameObjectWithTag("Audio").GetComponent<AudioManager>();
    }
    void Start()
    {
  
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (GameIsPause)
            {
                Resume();
            }
            else
            {
                Pause();
            }
        }
    }

    public void MenuButton()
    {
        if (GameIsPause)
        {
            Resume();
        }
        else
        {
            Pause();
        }
    }


    public void Resume()
    {
        RectTransform pauseMenuRectTransform = pauseMenuUI.GetComponent<RectTransform>();

        // Time is restored before the slide, because a tween running on scaled time would not move
        // while timeScale is 0.
        Time.timeScale = 1f;

        LeanTween.moveY(pauseMenuRectTransform, 1254, 1f).setOnComplete(() =>
        {
            GameIsPause = false;
            pauseMenuUI.SetActive(false);
            
        });
        
    }

    public void MainMenu()
    {
        // LoadScene takes effect on the next frame, so the resets below still run.
        SceneManager.LoadScene("Menu");
        Time.timeScale = 1f;    
        GameIsPause = false;
        pauseMenuUI.SetActive(false);
    }

    public void Pause()
    {
        pauseMenuUI.SetActive(true);
        LeanTween.moveY(pauseMenuUI.GetComponent<RectTransform>(), 0, 1.4f).setEaseOutBounce().setOnComplete(() =>
        {
            // Freezing only after the bounce finishes lets the slide play out on scaled time.
            Time.timeScale = 0f;
            GameIsPause = true;
        });

    }


    public void QuitGame()
    {
        Application.Quit();
    }
}
