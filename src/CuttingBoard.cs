/*
 * Turns each accepted drop into a new sandwich on the board that holds the dropped item, up to
 * maxSandwiches at a time. Customer lowers the count through ReduceSandwichCount when a sandwich
 * taken from the board is served.
 */
using UnityEngine;

using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CuttingBoard : MonoBehaviour, IDropHandler
{
    private int currentSandwiches = 0; 
    public int maxSandwiches = 3;      
    public GameObject sandwichPrefab;  

    public void OnDrop(PointerEventData eventData)
    {
        // Sandwiches and items named exactly meat are refused, and the object under the drag is
        // snapped back to its anchor.
        if (dragControll.draggedIngredient != null && dragControll.draggedIngredient.name != "sandwitch" && dragControll.draggedIngredient.name != "meat")
        {
            if (currentSandwiches < maxSandwiches)
            {
                GameObject sandwichInstance = Instantiate(sandwichPrefab, transform.position, Quaternion.identity);
                // Removes the (Clone) suffix, so name checks elsewhere see the prefab's own name.
                sandwichInstance.name = sandwichPrefab.name;
                sandwichInstance.transform.SetParent(transform, false);
                dragControll.draggedIngredient.transform.SetParent(sandwichInstance.transform, false);
                dragControll.draggedIngredient.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
                // Set before OnEndDrag runs, so the item already counts as placed.
                dragControll.draggedIngredient.GetComponent<dragControll>().wasDropped = true;

                // The parent is now the new sandwich; if it carries a Slot, the item is added to
                // that Slot's list.
                Slot slot = dragControll.draggedIngredient.transform.parent.GetComponent<Slot>();
                if(slot != null)
                {
                    slot.ingredients.Add(dragControll.draggedIngredient);

                }

                // Each accepted drop uses one place, and the count rises by one only when a
                // sandwich was actually created.
                currentSandwiches++;
            }
            else
            {
                Debug.Log("Maximum sandwiches limit reached on the cutting board.");
            }
        }
        else
        {
            eventData.pointerDrag.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
        }
    }

    public void ReduceSandwichCount()
    {
        currentSandwiches--;
    }
}
