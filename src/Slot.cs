using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Board slot holding dropped ingredients. It destroys itself once it has no child transforms left,
/// whatever its ingredients list says.
/// </summary>
public class Slot : MonoBehaviour, IDropHandler
{
    private CuttingBoard cuttingBoard;
    public List<GameObject> ingredients = new List<GameObject>();

    void Start()
    {
        // Find the CuttingBoard GameObject in the scene
        cuttingBoard = FindObjectOfType<CuttingBoard>();
    }

    public void OnDrop(PointerEventData eventData)
    {
        if (dragControll.draggedIngredient != null)
        {
            // Re-assign parent and make sure it visually is on top
            dragControll.draggedIngredient.transform.SetParent(this.transform);
            // Zero anchored position centres the ingredient in this slot.
            dragControll.draggedIngredient.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;

            // Set alpha back to 1, to be fully visible
            CanvasGroup ingredientsCG = dragControll.draggedIngredient.GetComponent<CanvasGroup>();
            if (ingredientsCG != null)
            {
                ingredientsCG.alpha = 1f;
            }

            // Add the ingredient to the slot's ingredient list
            ingredients.Add(dragControll.draggedIngredient);

            // Make sure the ingredient is removed from the previous slot's ingredient list; dropped
            // back on this slot, its older entry goes
            if (dragControll.previousSlot != null)
            {
                dragControll.previousSlot.ingredients.Remove(dragControll.draggedIngredient);
            }

            // Log content of ingredient list to visualize the ingredients that belong to the slot
            Debug.Log("Contents of this slot's ingredient list:");
            foreach (var ingredient in ingredients)
            {
                Debug.Log(ingredient.name);
            }
        }
    }
    
    // Check if the slot is empty (there are no ingredients inside of it)
    public void CheckEmptySlot()
    {
        // Uses the child count, not the list. Destroy is deferred to the end of the frame and
        // Update stops afterwards, so the sandwich count drops once. With no CuttingBoard in the
        // scene the slot is never removed.
        if (transform.childCount == 0 && cuttingBoard != null)
        {
            cuttingBoard.ReduceSandwichCount();
            Destroy(gameObject);
        }
    }
    
    private void Update()
    {
       CheckEmptySlot();
    }
}
