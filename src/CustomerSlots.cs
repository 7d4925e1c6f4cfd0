/*
 * Holds one flag saying whether a customer has claimed this position.
 */
using UnityEngine;

public class CustomerSlots : MonoBehaviour
{
    private bool filled;

    public void MarkAsFilled(bool isFilled)
    {
        filled = isFilled;
    }

    public bool IsFilled()
    {
        return filled;
    }
}
