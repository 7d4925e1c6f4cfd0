/*
 * Cooks meat dropped on an empty grill: cookTime seconds after the drop it swaps the piece for
 * cookedMeatPrefab, and burnTime seconds after the drop for burnedMeatPrefab. Each swap happens
 * only if the piece is still a child of the grill. Update cancels the coroutine and the grill
 * sound once the tracked piece has been moved elsewhere. An occupied grill, judged by whether it
 * has any child, refuses further drops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class Grill : MonoBehaviour, IDropHandler
{
    private AudioManager audioManager;

    public float cookTime = 5f;        
    public float burnTime = 10f;      
    public GameObject rawMeatPrefab;  
    public GameObject cookedMeatPrefab; 
    public GameObject burnedMeatPrefab; 

    private GameObject currentMeat;
    private Coroutine cookingCoroutine; 

    private void Awake()
    {
        audioManager = GameObject.FindGameObjectWithTag("Audio").GetComponent<AudioManager>();
    }

    /// <summary>
    /// First child of the grill, or null; OnDrop accepts nothing while this is non-null.
    /// </summary>
    public GameObject item
    {
        get
        {
            if (transform.childCount > 0)
            {
                return transform.GetChild(0).gameObject;
            }
            return null;
        }
    }

    public void OnDrop(PointerEventData eventData)
    {
        if (!item && dragControll.draggedIngredient != null) 
        {
            GameObject droppedObject = dragControll.draggedIngredient;


            // Any name containing meat is accepted, and each accepted piece starts a fresh cook
            // cycle, whatever its current state.
            if (droppedObject.name.Contains("meat"))
            {
                droppedObject.transform.SetParent(transform); 
                RectTransform meatRectTransform = droppedObject.GetComponent<RectTransform>();
                meatRectTransform.anchoredPosition = Vector3.zero; 

                // Z is zeroed so the piece sits in the canvas plane.
                meatRectTransform.localPosition = new Vector3(
                    meatRectTransform.localPosition.x,
                    meatRectTransform.localPosition.y,
                    0
                );

                CanvasGroup canvasGroup = droppedObject.GetComponent<CanvasGroup>();
                if (canvasGroup != null)
                {
                    // Restores full opacity, since dragControll keeps the faded drag alpha on
                    // items whose parent changed.
                    canvasGroup.alpha = 1; 
                }

                currentMeat = droppedObject;
                StartCooking();
            }
        }
    }

    void StartCooking()
    {
        // Stopping the earlier run keeps two timers from swapping the same piece.
        if (cookingCoroutine != null)
            StopCoroutine(cookingCoroutine);



        cookingCoroutine = StartCoroutine(CookMeat());

        audioManager.PlaySFX(audioManager.grill);
    }

    IEnumerator CookMeat()
    {
        yield return new WaitForSeconds(cookTime);

        if (currentMeat && currentMeat.transform.parent == this.transform)
        {
            ReplaceMeat(cookedMeatPrefab);

            // With the defaults this waits 10 - 5 = 5 more seconds, so the piece burns 10 seconds
            // after it was dropped.
            yield return new WaitForSeconds(burnTime - cookTime);

            if (currentMeat && currentMeat.transform.parent == this.transform)
            {
                ReplaceMeat(burnedMeatPrefab);
            }
        }
        // Also reached when the meat was destroyed on the grill; meat taken off stops the sound in
        // StopCooking.
        audioManager.StopSFX();
    }

    void ReplaceMeat(GameObject newMeatPrefab)
    {
        GameObject newMeat = Instantiate(newMeatPrefab, transform);

        newMeat.transform.SetParent(transform);

        newMeat.transform.name = newMeatPrefab.name;
        RectTransform newMeatRectTransform = newMeat.GetComponent<RectTransform>();
        RectTransform oldMeatRect = currentMeat.GetComponent<RectTransform>();
        // Copies placement, rotation and scale, so the new piece appears exactly where the old one
        // was.
        newMeatRectTransform.anchoredPosition = oldMeatRect.anchoredPosition;

        newMeatRectTransform.localPosition = new Vector3(
            newMeatRectTransform.localPosition.x,
            newMeatRectTransform.localPosition.y,
            0
        );

        newMeatRectTransform.rotation = oldMeatRect.rotation;
        newMeatRectTransform.localScale = oldMeatRect.localScale;

        Destroy(currentMeat);
        // The new instance becomes the tracked piece, so the later check and the Update watch
        // follow it.
        currentMeat = newMeat;

    }

    void Update()
    {
        // Taking the meat off the grill cancels cooking and its sound, so food that has left is
        // never swapped.
        if (currentMeat && currentMeat.transform.parent != transform)
        {
          
            StopCooking();
        }
    }

    void StopCooking()
    {
        // The sound stops only if a run was in progress, and the field is cleared so later frames
        // skip this.
        if (cookingCoroutine != null)
        {
            StopCoroutine(cookingCoroutine);
            cookingCoroutine = null;
            audioManager.StopSFX();
        }
    }
}
