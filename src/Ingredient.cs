/*
 * Asset describing a food item with a name, an icon and a non-negative price, created from the
 * Game/Food Item menu.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Game/Food Item", fileName = "food item (0)", order = 1)]
public class Ingredient : ScriptableObject
{
    [SerializeField] string name;
    [SerializeField] Sprite _icon;
    [SerializeField][Min(0)] int _price = 1;
    
    /// <summary>
    /// Returns the serialized field, which hides the asset's own object name.
    /// </summary>
    public string Name => name;
    public Sprite Icon => _icon;
    public int Price => _price;

}
