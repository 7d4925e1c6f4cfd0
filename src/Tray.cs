using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Dragging a tray leaves the tray in place and spawns a copy of the prefab at the tray's position.
/// </summary>
public class Tray : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public GameObject ingredientPrefab;
    public Transform canvasTransform;
    private bool isDragging;

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        if (canvasTransform == null)
        {
            // Takes the first Canvas found; throws if the scene has none.
            canvasTransform = FindObjectOfType<Canvas>().transform;
        }
    }
    
    public void OnBeginDrag(PointerEventData eventData)
    {
        // Arms exactly one spawn per gesture. OnDrag fires on every pointer move, and the flag is
        // cleared after the first.
        isDragging = true;
    }

    // OnDrag is called every time the object is dragged
    public void OnDrag(PointerEventData eventData)
    {
        // Check if the dragging state is true
        if (isDragging)
        {
            // If it is true, spawn the ingredient
            SpawnIngredient();
            // Afterwards, set the dragging state back to false
            isDragging = false;
        }
    }
    
    // Finish the drag function once the object is released
    public void OnEndDrag(PointerEventData eventData)
    {

    }

    // Spawn a new ingredient based on the prefab stored in the tray object
    public void SpawnIngredient()
    {
        // Check if the ingredient prefab is empty
        if (ingredientPrefab == null)
        {
            return;
        }

        // Instantiate the ingredient prefab, and store a reference to the instance in the variable newIngredient
        GameObject newIngredient = Instantiate(ingredientPrefab, canvasTransform);
        newIngredient.name = ingredientPrefab.name;
        RectTransform rectTransform = newIngredient.GetComponent<RectTransform>();
        
        // Set the ingredient onto the correct position, based on the tray position
        rectTransform.position = GetComponent<RectTransform>().position;
    }
}
