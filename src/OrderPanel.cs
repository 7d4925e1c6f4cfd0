/*
 * A behaviour whose Start and Update do nothing at all.
 */
using UnityEngine;

public class OrderPanel : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
