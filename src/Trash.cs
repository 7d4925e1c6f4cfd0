/*
 * Destroys an ingredient dropped on the trash, first updating the holder it came from. If that
 * holder is a cutting board, its sandwich count is reduced. If it is a slot, the ingredient is
 * removed from the slot's list.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Trash : MonoBehaviour, IDropHandler
{
    public void OnDrop(PointerEventData eventData)
    {
        if (dragControll.draggedIngredient != null)
        {
            // The dragged ingredient's current parent decides which holder is updated; with
            // neither component present, it is only destroyed.
            CuttingBoard cuttingBoard = dragControll.draggedIngredient.transform.parent.GetComponent<CuttingBoard>();
            

            if (cuttingBoard != null)
            {
                dragControll.draggedIngredient.transform.SetParent(this.transform);
                cuttingBoard.ReduceSandwichCount();
            }
            else
            {
                Slot slot = dragControll.draggedIngredient.transform.parent.GetComponent<Slot>();
                if (slot != null)
                {
                    slot.ingredients.Remove(dragControll.draggedIngredient);
                }
            }
            Destroy(dragControll.draggedIngredient);
        }
    }
}
