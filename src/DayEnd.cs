/*
 * Ends the day once the queue reports no customers and timerCompleted has been set: the end panel
 * slides in showing the saved Day and PointManager's total. Continue stores the next Day in
 * PlayerPrefs and reloads the scene, which starts a fresh day. Customer reads the same Day key to
 * size its orders.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DayEnd : MonoBehaviour

{
    public static DayEnd instance;
    public GameObject endDayUi;

    private customerQueue queue;
    public bool dayEnded = false;

    public Text MoneyText;
    public Text dayNumber;
    public bool timerCompleted = false;
    private bool continued = false;

    void Start()
    {
        queue = FindObjectOfType<customerQueue>();

        endDayUi.SetActive(false);

        int currentDay = PlayerPrefs.GetInt("Day", 1);
    }

    void Update()
    {
        // R resets the saved day to 1 at any time.
        if (Input.GetKeyDown(KeyCode.R))
        {
            PlayerPrefs.SetInt("Day", 1);
            dayNumber.text = "Day : 1";
        }

        // dayEnded stops this from firing again on every later frame.
        if (!dayEnded && queue.customerCount == 0 && timerCompleted)
        {
            EndTheDay();
        }
    }

    public void EndTheDay()
    {
        if (endDayUi != null)
        {
            endDayUi.SetActive(true);

            // Waits one second, then slides the panel to y 0 over 1.4 seconds.
            LeanTween.moveY(endDayUi.GetComponent<RectTransform>(), 0, 1.4f).setEaseOutSine().setDelay(1f);
            UpdateText();
            dayEnded = true;
        }
        else
        {
            Debug.LogWarning("endDayUi reference is null.");
        }
    }

    void UpdateText()
    {
        int currentDay = PlayerPrefs.GetInt("Day", 1);
        dayNumber.text = "Day : " + currentDay;

        int points = PointManager.instance.GetTotalPoints();
        MoneyText.text = "Money Earned  : $ " + points;

    }

    public void Continue()
    {
        // A second press while the panel is leaving would save the next day twice.
        if (continued)
        {
            return;
        }
        continued = true;

        int currentDay = PlayerPrefs.GetInt("Day", 1);

        currentDay++;
        PlayerPrefs.SetInt("Day", currentDay);

        LeanTween.moveY(endDayUi.GetComponent<RectTransform>(), 1266, 1.4f).setOnComplete(() =>
        {
            endDayUi.SetActive(false);
            // Reloading the active scene rebuilds its objects, so points and customers start over
            // while the saved Day carries forward.
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        });
        
    }


}
