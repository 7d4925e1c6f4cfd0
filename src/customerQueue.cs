/*
 * Spawns customers on a timer: a looping coroutine tries every spawnInterval seconds and creates a
 * random prefab only while fewer than three customers exist and spawning is not stopped. Each
 * customer gets a reference back to this queue, so it can call CustomerDestroyed as it leaves.
 * That call lowers the count that DayEnd watches.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class customerQueue : MonoBehaviour
{
    public float spawnInterval = 2f;
    private List<Transform> positionList;
    public List<GameObject> customerPrefabs;
    public int customerCount;
    private const int maxCustomers = 3;
    public bool stopSpawning = false;
    private DayEnd dayEnd;
    private bool beggarSpawned = false;

    public customerQueue(List<Transform> positionList)
    {
        this.positionList = positionList;
    }

    void Start()
    {
        StartCoroutine(SpawnCustomerAtIntervals());
    }

    private IEnumerator SpawnCustomerAtIntervals()
    {
        while (true)
        {
            if (!stopSpawning && customerCount < maxCustomers)
            {
                SpawnCustomer();
            }
            // The interval is reread on every pass, so a change made by Customer takes effect
            // after the current wait.
            yield return new WaitForSeconds(spawnInterval);
        }
    }

    void SpawnCustomer()
    {
        if (customerPrefabs.Count > 0)
        {
            int randomIndex = Random.Range(0, customerPrefabs.Count);
            GameObject selectedPrefab = customerPrefabs[randomIndex];

            GameObject customerObject = Instantiate(selectedPrefab, transform.position, Quaternion.identity);
            customerObject.transform.SetParent(transform);
            customerObject.transform.rotation = selectedPrefab.transform.rotation;
            customerObject.transform.localScale = selectedPrefab.transform.localScale;

            RectTransform rectTransform = customerObject.GetComponent<RectTransform>();
            if (rectTransform != null)
            {
                rectTransform.anchoredPosition = Vector3.zero;
                // Places the new customer at local (-800, -140), from where it walks to its slot.
                rectTransform.localPosition = new Vector3(-800f, -140f, 0f);
            }

            Customer customer = customerObject.GetComponent<Customer>();
            customer.Initialize(this);
            // Counted at spawn, before the customer reaches a slot, and lowered only when it has
            // finished leaving.
            customerCount++;

            if (customer.isBeggar)
            {
                beggarSpawned = true;
            }

            // A beggar prefab is taken out of the list once it has spawned, so that entry cannot
            // be drawn again in this scene.
            if (selectedPrefab.GetComponent<Customer>().isBeggar && beggarSpawned)
            {
                customerPrefabs.Remove(selectedPrefab);
            }
        }
        else
        {
            Debug.LogWarning("Customer prefabs list is empty. No customer to spawn.");
        }
    }

    public void CustomerDestroyed()
    {
        customerCount--;
    }

    public void StopSpawning()
    {
        // The coroutine keeps looping but skips spawning from now on.
        stopSpawning = true;
    }


    void Update()
    {

    }
}
