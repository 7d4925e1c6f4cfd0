/*
 * Keeps the scene's running point total, shows it as dollars in pointsText and hands it to DayEnd.
 * The first instance to wake becomes the shared instance.
 */
using UnityEngine;
using UnityEngine.UI; 

public class PointManager : MonoBehaviour
{
    public static PointManager instance;
    public Text pointsText; 
    private int totalPoints = 0; 

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    void Start()
    {
        UpdatePointsText(); 
    }

    public void AddPoints(int points)
    {
        totalPoints += points; 
        // The label is refreshed on every change, so it always matches the total.
        UpdatePointsText(); 
    }

    public int GetTotalPoints()
    {
        return totalPoints; 
    }

    void UpdatePointsText()
    {
        pointsText.text = "$ " + totalPoints; 
    }
}
