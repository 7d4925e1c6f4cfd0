/*
 * On start, rebuilds queuePositionList from the children of customerSpawn whose names contain
 * Slot, in child order, and logs each one. Clearing first keeps repeated calls from duplicating
 * entries.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class gamePlay : MonoBehaviour
{
    public RectTransform customerSpawn;
    public List<Transform> queuePositionList = new List<Transform>();
    void PopulateQueuePositionList() 
    {
        queuePositionList.Clear();

          foreach (RectTransform childTransform in customerSpawn)
        {
            if (childTransform.name.Contains("Slot"))
            {
                queuePositionList.Add(childTransform); 
            }
        }

        foreach (Transform pos in queuePositionList)
        {
            Debug.Log("Added to queuePositionList: " + pos.name);
        }


            customerQueue queue = new customerQueue(queuePositionList);

    }
    void Start()
    {
        PopulateQueuePositionList();

    }

    // Update is called once per frame
    void Update()
    {

    }
}
