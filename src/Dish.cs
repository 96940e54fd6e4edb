/*
 * Holds a dish's name, ingredient names, bad flag and sprites for dish and ingredients.
 */
using System.Collections.Generic;
using UnityEngine;

public class Dish : MonoBehaviour
{
    public string dish_Name;
    public List<string> m_ingredients;
    public bool isBad;
    public Sprite dish_Sprite;
    public Sprite[] ingredients_Sprite;

}
