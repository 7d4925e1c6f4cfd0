/*
 * Lets UI items be dragged onto drop targets and publishes the item being placed in the static
 * draggedIngredient, which CuttingBoard, Grill and Customer read in their OnDrop. The dragged
 * object follows the pointer and, if no target changed its parent by the end of the drag, returns
 * to where it started. Items marked isPot act as sources: each drag spawns a copy, and that copy
 * is what targets receive. The pot itself snaps back because its parent never changes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class dragControll : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private Vector3 startPosition;
    private CanvasGroup canvasGroup;
    private RectTransform rectTransform;
    GameObject spawnedIngredient;
    public static GameObject draggedIngredient;
    private Transform tray;
    public GameObject ingredientPrefab;
    public bool isPot;
    public bool wasDropped;
    public static Slot previousSlot;
    Transform startParent;

    void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        if (canvasGroup == null)
        {
            canvasGroup = gameObject.AddComponent<CanvasGroup>();
        }

        rectTransform = GetComponent<RectTransform>();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        startParent = transform.parent;
        // Static, so it always refers to the slot the latest drag started from.
        previousSlot = startParent.GetComponent<Slot>();
        startPosition = rectTransform.position;
        wasDropped = false;

        if (isPot)
      {
              
                spawnedIngredient = Instantiate(ingredientPrefab, transform.parent);
                spawnedIngredient.transform.name = ingredientPrefab.transform.name;
                draggedIngredient = spawnedIngredient;

                // The copy is a plain ingredient, so dragging it later moves it instead of
                // spawning more.
                draggedIngredient.GetComponent<dragControll>().isPot = false;

                spawnedIngredient.transform.rotation = ingredientPrefab.transform.rotation; 
                spawnedIngredient.transform.localScale = ingredientPrefab.transform.localScale; 
            
        }
        else
        {
            draggedIngredient = gameObject;
        }

        Debug.Log("Dragging ingredient: " + draggedIngredient.name);
        // Letting raycasts pass through means the pointer reaches the drop target underneath the
        // item.
        canvasGroup.blocksRaycasts = false;
        canvasGroup.alpha = 0.6f;
    }

    public void OnDrag(PointerEventData eventData)
{
    Vector3 mousePosition = Input.mousePosition;
    // Converts the pointer position at the near clip plane into world space, then restores the
    // starting z so the item stays in its layer.
    mousePosition.z = Camera.main.nearClipPlane; 

    Vector3 worldPosition = Camera.main.ScreenToWorldPoint(mousePosition);
    worldPosition.z = startPosition.z; 

    rectTransform.position = worldPosition;
}


    public void OnEndDrag(PointerEventData eventData)
    {
        // Safe to clear here: the EventSystem delivers OnDrop before OnEndDrag, so targets have
        // already used it.
        draggedIngredient = null; 
        canvasGroup.blocksRaycasts = true;

        // An unchanged parent means no target took the item, so it goes back to its start position
        // and full opacity.
        if (transform.parent == startParent)
        {
            rectTransform.position = startPosition; 
            canvasGroup.alpha = 1f; 
        }
        else
        {
            wasDropped = true;
        }
        
        Debug.Log(wasDropped);
    }
    void Start()
    {

    }

    void Update()
    {
        
    }
}
