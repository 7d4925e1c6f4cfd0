/*
 * Runs the day's timer by tweening the bar's X scale to 1 over time seconds. When the tween
 * finishes, customer spawning stops and the day-end object is flagged. The label shows the stored
 * Day number, defaulting to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class timeBar : MonoBehaviour
{
    public GameObject bar;
    public Text dayText;
    public int time;
    
    private customerQueue queue;
    private DayEnd dayEnd;
    private bool timerCompleted = false;
    

    void Start()
    {
        queue = FindObjectOfType<customerQueue>();
        dayEnd = FindObjectOfType<DayEnd>();
        dayText.text = "Day " + PlayerPrefs.GetInt("Day", 1).ToString(); 
        
        AnimateBar();
    }

    private void Update()
    {   
        // Pressing R re-reads the stored Day number into the label.
        if (Input.GetKeyDown(KeyCode.R))
        {
            dayText.text = "Day " + PlayerPrefs.GetInt("Day", 1).ToString();
        }
        // Check if the timer is completed, and customer count is zero
        if (timerCompleted && queue.customerCount == 0 && !dayEnd.dayEnded)
        {
            // Call EndTheDay only once when all conditions are met
            dayEnd.EndTheDay();
        }
    }

    public void AnimateBar()
    {
        // The tween lasts time seconds, so with time 60 the bar fills over one minute before
        // OnTimerComplete runs.
        LeanTween.scaleX(bar, 1, time).setOnComplete(()=> OnTimerComplete());
    }

    private void OnTimerComplete()
    {
        if (queue != null)
        {
            queue.StopSpawning();
        }
        
        if (dayEnd != null)
        {
            dayEnd.timerCompleted = true;
        }
    }
}
