using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// Looks up dishes by ingredient set. The recipe list is shared statically from `Start`.
/// </summary>
public class DishGenerator : MonoBehaviour
{
    public static List<Dish> s_recipies;
    public Dish m_badDish;
    public List<Dish> m_recipies;
    
    void Awake()
    {

    }

    // Start is called before the first frame update
    void Start()
    {

        // `RandomGenerateDish` is static and reads this, so it has no recipes until this `Start`
        // has run.
        s_recipies = m_recipies;

    }


    // Update is called once per frame
    void Update()
    {
        
    }

    public Dish GenerateDish(List<string> ingredients)
    {

        return FindDishInRecipy(s_recipies, ingredients);
        

    }

    public static Dish RandomGenerateDish()
    {

        int recipyLen = s_recipies.Count;
        // Integer `Random.Range` excludes the maximum, giving 0 to Count-1. An empty list throws
        // here.
        int randIndex = Random.Range(0, recipyLen);
        return s_recipies[randIndex];

    }

    private Dish FindDishInRecipy(List<Dish> recipy, List<string> ingredients)
    {

        Dish dish = null;
        for(int i = 0; i < recipy.Count; ++i)
        {
            if(CheckIfTheSameDish(ingredients, recipy[i]))
            {
                dish = recipy[i];
                break;
            }
        }


        // An unmatched ingredient set yields `m_badDish` rather than null.
        if (dish == null) {
            dish = m_badDish;
        } 

        return dish;
    }


    // check if dish is the same
    private bool CheckIfTheSameDish(List<string> ingredients, Dish dish)
    {
        bool isTheSame = false;
        List<string> dishIngredients = dish.m_ingredients;

        // must have same number of ingredients
        if (dishIngredients.Count != ingredients.Count) return false;
        
        // order by alphabetical order
        
        var sortedIngredients = ingredients.OrderBy(str => str);
        var sortedDishIngredients = dishIngredients.OrderBy(str => str);        

        // check if they contain the same element
        if (sortedIngredients.SequenceEqual(sortedDishIngredients))  
        {
            // Sorted lists compared item by item, so ["a","a","b"] does not match ["a","b","b"].
            isTheSame = true;
        }
        
        return isTheSame;
        
    }
    List<string> GetOrderedIngredient(List<string> ingredients)
    {
        var result = ingredients.OrderBy(ingredient => ingredient[0]).ToList();
        
        return result;
    }




}
