/*
 * A customer walks in, claims a free CustomerSlots marker, shows an order and a wait bar, and
 * leaves once served or once its time runs out. Start builds the order panel and the time bar away
 * from their final positions. It then tweens the customer to its slot, and on arrival slides both
 * into view and starts the timer. A sandwich dropped on the customer is scored in CompareSandwich
 * against the names on the order, paid through PointManager, and the customer leaves through
 * MoveAndDestroy. The same exit runs when CustomerTimeBar reports a timeout before an order is
 * received; at its end the slot is freed and customerQueue's count is lowered.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class Customer : MonoBehaviour, IDropHandler
{
    public GameObject timeBarPrefab;  
    private GameObject timeBar;    
    public bool orderReceived = false;
    private CustomerTimeBar customerTimeBar;
    /// <summary>
    /// Copied into the spawned time bar in Start, so it sets how many seconds the bar takes to
    /// fill.
    /// </summary>
    private float maxWaitTime = 20f;
    private CustomerSlots[] slots;
    private CustomerSlots currentSlot;
    private customerQueue queue; 
    /// <summary>
    /// True only between reaching the slot and starting to leave; OnDrop ignores drops while it is
    /// false.
    /// </summary>
    public bool onPosition = false;
    public GameObject orderPanelPrefab;  // Prefab for instantiating new order panels
    /// <summary>
    /// Index 0 is treated as bread, which opens and closes every order; the remaining entries are
    /// fillings.
    /// </summary>
    public List<GameObject> availableIngredients;

    private GameObject orderPanel;
    /// <summary>
    /// The instances shown on the order panel; CompareSandwich scores dropped items against their
    /// names.
    /// </summary>
    private List<GameObject> orderedIngredients = new List<GameObject>();

    public bool isBeggar = false;
    public TMP_FontAsset pixelLove;
    private GameObject BuffPanel;


    void Start()
    {
        // Takes whichever unfilled slot the search returns first and marks it filled at once, so a
        // customer spawned later picks a different one.
        slots = FindObjectsOfType<CustomerSlots>();
        foreach (CustomerSlots slot in slots)
        {
            if (!slot.IsFilled())
            {
                currentSlot = slot;  
                slot.MarkAsFilled(true);  
                break;
            }
        }

        if (currentSlot == null)
        {
            Debug.LogError("No empty slot found!");
            // Without a slot, no panel or bar is built and the customer never moves.
            return;
        }

        if (orderPanelPrefab != null)
        {
            orderPanel = Instantiate(orderPanelPrefab, transform.position, Quaternion.identity, transform);
            orderPanel.SetActive(false);

            RectTransform orderPanelRectTransform = orderPanel.GetComponent<RectTransform>();
            // Parked at y 500, above its final 236, so the arrival tween can drop it into view.
            orderPanelRectTransform.anchoredPosition = new Vector2(orderPanelRectTransform.anchoredPosition.x, 500);

            if (isBeggar)
            {
                DisplayBeggarMessage(orderPanel);
            }
            else
            {
                GenerateRandomSandwich(orderPanel);
            }
        }

        if (timeBarPrefab != null)
        {
            timeBar = Instantiate(timeBarPrefab, transform.position, Quaternion.identity, transform);

            RectTransform timeBarRectTransform = timeBar.GetComponent<RectTransform>();
            // Starts at y -100 and rises to -45 on arrival; MoveAndDestroy sends it back to -100.
            timeBarRectTransform.anchoredPosition = new Vector2(timeBarRectTransform.anchoredPosition.x, -100);

            customerTimeBar = timeBar.GetComponent<CustomerTimeBar>();
            if (customerTimeBar != null)
            {
                customerTimeBar.maxWaitTime = maxWaitTime;
            }
        }

        // Five-second walk to the slot; the timer starts only after the bar's one-second slide in,
        // so waiting time counts from arrival.
        LeanTween.moveX(gameObject, currentSlot.transform.position.x, 5f).setEaseInOutSine().setOnComplete(() =>
        {
            onPosition = true;


            if (customerTimeBar != null)
            {
                LeanTween.moveY(timeBar.GetComponent<RectTransform>(), -45f, 1.0f).setOnComplete(() =>
                {
                    customerTimeBar.StartTimer();
                });
            }

            if (orderPanel != null)
            {

                orderPanel.SetActive(true);
                LeanTween.moveY(orderPanel.GetComponent<RectTransform>(), 236f, 1.0f).setEaseOutBounce();
            }
            
        });
    }

    void DisplayBeggarMessage(GameObject orderPanel)
    {
        // Clear any existing items in the orderPanel
        foreach (Transform child in orderPanel.transform)
        {
            // Destroy is deferred to the end of the frame, so removing children while iterating
            // over them does not disturb the loop.
            Destroy(child.gameObject);
        }

        // Disable the GridLayoutGroup component
        GridLayoutGroup gridLayoutGroup = orderPanel.GetComponent<GridLayoutGroup>();
        // With the grid off, the message is not laid out as one more grid cell.
        gridLayoutGroup.enabled = false;

        // Create a GameObject for the message
        GameObject messageObject = new GameObject("BeggarMessage");
        messageObject.transform.SetParent(orderPanel.transform);

        // Add TextMeshProUGUI component to the message
        TextMeshProUGUI messageText = messageObject.AddComponent<TextMeshProUGUI>();
        messageText.font = pixelLove;  // Use the custom font
        messageText.text = "Please Sir, Anything Will Do";  // Example beggar message
        messageText.fontSize = 13; // Adjust font size as needed
        messageText.color = Color.black;
        messageText.alignment = TextAlignmentOptions.CenterGeoAligned;
        messageText.enableWordWrapping = true;

        // Adjust the RectTransform to prevent flipping
        RectTransform textRectTransform = messageText.GetComponent<RectTransform>();
        textRectTransform.anchoredPosition = Vector2.zero; // Center it within the OrderPanel
        textRectTransform.sizeDelta = new Vector2(90, 100); // Adjust the width and height to fit the size
        
        // Ensure that the text is not flipped
        textRectTransform.localScale = new Vector3(-1, 1, 1);
    }

    void GenerateRandomSandwich(GameObject orderPanel)
    {
        AddIngredient(orderPanel, GetBreadPrefab());

        int minIngredients = 1;
        int maxIngredients = 3;

        // The saved Day is advanced by DayEnd; past day 10, orders grow from 1 to 3 fillings to 3
        // to 6.
        if (PlayerPrefs.GetInt("Day") > 10)
        {
            minIngredients = 3;
            maxIngredients = 6;
        }

        // Integer Random.Range excludes its upper bound, hence the +1: on day 12 this yields 3 to
        // 6 fillings, plus two breads, for 5 to 8 panel items.
        int ingredientCount = Random.Range(minIngredients, maxIngredients + 1);

        for (int i = 0; i < ingredientCount; i++)
        {
            GameObject ingredientPrefab = GetRandomIngredientPrefab();

            AddIngredient(orderPanel, ingredientPrefab);
        }

        AddIngredient(orderPanel, GetBreadPrefab());
    }
    GameObject GetBreadPrefab()
    {
        return availableIngredients[0];
    }
    GameObject GetRandomIngredientPrefab()
    {
        // Starting at 1 keeps bread out of the fillings, and the exclusive upper bound stops at
        // Count - 1, the last index.
        int randomValue = Random.Range(1, availableIngredients.Count);
        return availableIngredients[randomValue]; 
    }
    void AddIngredient(GameObject orderPanel, GameObject ingredientPrefab)
    {
        GameObject ingredientInstance = Instantiate(ingredientPrefab, orderPanel.transform);
        // Copying the prefab name drops the (Clone) suffix, so CompareSandwich can match these
        // against dropped items by name.
        ingredientInstance.transform.name = ingredientPrefab.transform.name;
        ingredientInstance.GetComponent<CanvasGroup>().interactable = false;
        // Disabled behaviours get no drag events, so together with interactable off this keeps the
        // order display from being picked up.
        ingredientInstance.GetComponent<dragControll>().enabled = false;
        orderedIngredients.Add(ingredientInstance); // Track the ingredient
    }

    public void Initialize(customerQueue queue)
    {
        this.queue = queue;
    }

    public void OnDrop(PointerEventData eventData)
    {
        // Only a customer standing at its slot accepts an item named sandwitch; draggedIngredient
        // is still set here because the drop is handled before the drag ends.
        if (onPosition && dragControll.draggedIngredient != null && dragControll.draggedIngredient.name == "sandwitch")
        {
            // A sandwich still on the board is moved under the customer and its board count is
            // freed; one sitting in a Slot is taken off that Slot's list instead.
            CuttingBoard cuttingBoard  = dragControll.draggedIngredient.transform.parent.GetComponent<CuttingBoard>();
            if(cuttingBoard != null)
            {
                dragControll.draggedIngredient.transform.SetParent(transform);
                cuttingBoard.ReduceSandwichCount();
            }
            else
            {
                Slot slot  = dragControll.draggedIngredient.transform.parent.GetComponent<Slot>();
                if(slot != null)
                {
                    slot.ingredients.Remove(dragControll.draggedIngredient);
                }
            }

            // Each direct child of the sandwich counts as one dropped ingredient.
            List<GameObject> droppedIngredients = new List<GameObject>();
            foreach (Transform ingredient in dragControll.draggedIngredient.transform)
            {
                droppedIngredients.Add(ingredient.gameObject);
            }

            int points = CompareSandwich(droppedIngredients);

            Debug.Log("Points awarded: " + points);

            PointManager.instance.AddPoints(points);
            Destroy(dragControll.draggedIngredient);
            orderReceived = true;

            if (isBeggar && queue != null)
            {
                // Serving the beggar slows later spawns to one attempt every five seconds.
                queue.spawnInterval = 5f;
            }

            MoveAndDestroy();
        }
    }


    public void OnTimerComplete()
    {
        if (!orderReceived)
        {
            Debug.Log("Customer canceled the order due to timeout.");
            MoveAndDestroy();
        }
    }

    int CompareSandwich(List<GameObject> droppedIngredients)
    {
        int points = 0;

        // Duplicates on the order collapse, but every matching dropped child scores: an order of
        // bread, cheese, bread and a drop of bread, bread, cheese, tomato gives 3 points. Missing
        // ingredients cost nothing.
        HashSet<string> requiredIngredientNames = new HashSet<string>();
        foreach (var ingredient in orderedIngredients)
        {
            requiredIngredientNames.Add(ingredient.name);
        }

        foreach (var droppedIngredient in droppedIngredients)
        {
            if (requiredIngredientNames.Contains(droppedIngredient.name))
            {
                points += 1;
            }
        }
        return points;
    }

    void MoveAndDestroy()
    {
        // A leaving customer takes no more drops, so it is paid and leaves only once.
        onPosition = false;

        if (orderPanel != null)
        {
            // The panel slides up over one second, then the customer walks for two seconds back
            // toward the spawn point; only after both does it lower the queue count, free the slot
            // and destroy itself.
            LeanTween.moveY(orderPanel.GetComponent<RectTransform>(), 500f, 1.0f).setEaseInOutSine().setOnComplete(() =>
            {
                orderPanel.SetActive(false);

                LeanTween.moveLocal(gameObject, new Vector3(-800f, -141f, 0f), 2f).setEaseInOutSine().setOnComplete(() =>
                {
                    if (queue != null)
                    {
                        queue.CustomerDestroyed();
                    }
                    else
                    {
                        Debug.LogWarning("Queue reference is null.");
                    }
                    currentSlot.MarkAsFilled(false);  
                    Destroy(gameObject);
                });
            });
        }

        if (customerTimeBar != null)
        {
            LeanTween.moveY(timeBar.GetComponent<RectTransform>(), -100f, 1.0f);
        }
    }


    void Update()
    {

    }

}
