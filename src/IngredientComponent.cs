/*
 * Links a scene object to the Ingredient asset that describes it.
 */
using UnityEngine;

public class IngredientComponent : MonoBehaviour
{
    public Ingredient ingredient;
}
