/*
 * Keeps a scene stocked with ingredient prefabs placed at random points inside this object's
 * PolygonCollider2D. Start places a fixed opening set. Each frame, Update tops the total up to
 * minIngredientsNum and, on two timers, adds one normal or one rare ingredient while the total
 * stays under maxIngredientsNum. Every instance is recorded in one of two lists, and these checks
 * count only those lists, so removals must be reported through DestroyIngredient before the freed
 * space is refilled.
 */
using System.Collections.Generic;
using UnityEngine;

public class AutoGenerateObjects : MonoBehaviour
{
    public bool isRareIngredientAbleGenerate;
    public int maxIngredientsNum;
    public int minIngredientsNum;
    public float normalIngredientTime;
    public float rareIngredientTime;
    public List<GameObject> normalIngredients;
    public List<GameObject> rareIngredients;
    /// <summary>
    /// Starting counts matched to normalIngredients by index; for example [2, 0, 1] spawns two of
    /// the first prefab and one of the third.
    /// </summary>
    public List<int> normalIngredientsStartNum;
    [ReadOnly] 
    public List<GameObject> generatedNormalIngredients;
    [ReadOnly]
    public List<GameObject> generatedRareIngredients;
    [ReadOnly]
    public float normalTime;
    [ReadOnly]
    public float rareTime;

    private PolygonCollider2D poly;
    // Start is called before the first frame update
    void Start()
    {
        normalTime = 0;
        rareTime = 0;
        // Cached before the opening spawn because every spawn position is drawn from this
        // collider.
        poly = GetComponent<PolygonCollider2D>();
        GenerateNormalIngredientsAtBegin();
    }

    // Update is called once per frame
    void Update()
    {
        normalTime += Time.deltaTime;
        rareTime += Time.deltaTime;
        // Below the minimum, one normal ingredient is added every frame without waiting for a
        // timer. This can happen in the same frame as a timed spawn.
        if (IsLessIngredients())
        {
            GenerateRandomNormalIngredient();
        }
        // The timer resets only when a spawn happens, so while the total is at the maximum it
        // keeps growing and the next ingredient appears as soon as a slot frees up.
        if (normalTime > normalIngredientTime && IsAbleToGenerate())
        {
            GenerateRandomNormalIngredient();
            normalTime = 0;
        }
        if (isRareIngredientAbleGenerate && rareTime > rareIngredientTime && IsAbleToGenerate())
        {
            GenerateRandomRareIngredient();
            rareTime = 0;
        }
    }

    private bool CheckIfNormalIngredientExist(Ingredient ingredient)
    {
        for (int i = 0; i < generatedNormalIngredients.Count; ++i)
        {
            // Matches by ingredient_Name rather than by reference, so any live instance of the
            // same kind counts as present.
            if (generatedNormalIngredients[i].GetComponent<Ingredient>().ingredient_Name == ingredient.ingredient_Name)
            {
                return true;
            }
        }

        return false;
    }

    private bool IsLessIngredients()
    {
        if (generatedNormalIngredients.Count + generatedRareIngredients.Count < minIngredientsNum)
        {
            return true;
        }

        return false;
    }

    private void GenerateNormalIngredientsAtBegin()
    {
        // The opening set ignores maxIngredientsNum and places every count in full.
        for (int i = 0; i < normalIngredientsStartNum.Count; ++i)
        {
            for (int j = 0; j < normalIngredientsStartNum[i]; ++j)
            {
                GenerateNormalIngredient(i);
            }
        }
    }
    private Vector2 GetRandomValidPos()
    {
        Bounds bounds = poly.bounds;
        Vector2 minBounds = bounds.min;
        Vector2 maxBounds = bounds.max;

        Vector2 randomPoint;

        // Points are drawn in the collider's bounding box until one lies inside the polygon, which
        // spreads them evenly over its area.
        do
        {
            float x = Random.Range(minBounds.x, maxBounds.x);
            float y = Random.Range(minBounds.y, maxBounds.y);
            randomPoint = new Vector2(x, y);
        } while (!poly.OverlapPoint(randomPoint));

        return randomPoint;
    }


    private void GenerateNormalIngredient(int ingredientIndex)
    {
        Vector2 random_pos = GetRandomValidPos();
        GameObject obj =
            Instantiate(normalIngredients[ingredientIndex], random_pos, Quaternion.identity);
        generatedNormalIngredients.Add(obj);
    }
    private void GenerateRareIngredient(int ingredientIndex)
    {
        Vector2 random_pos = GetRandomValidPos();
        GameObject obj = Instantiate(rareIngredients[ingredientIndex],random_pos, Quaternion.identity);
        generatedRareIngredients.Add(obj);
    }
    private void GenerateRandomNormalIngredient()
    {
        // Prefers the first kind, in list order, that has no live instance; with kinds A, B, C and
        // live A and C it spawns B. Only when every kind is present does it pick one at random.
        for (int i = 0; i < normalIngredients.Count; ++i)
        {
            Ingredient ingredient = normalIngredients[i].GetComponent<Ingredient>();
            if (!CheckIfNormalIngredientExist(ingredient))
            {
                GenerateNormalIngredient(i);
                return;
            }
        }
        int randIndex = Random.Range(0, normalIngredients.Count);
        GenerateNormalIngredient(randIndex);
    }

    private void GenerateRandomRareIngredient()
    {
        int randIndex = Random.Range(0, rareIngredients.Count);
        GenerateRareIngredient(randIndex);
    }

    private bool IsAbleToGenerate()
    {
        if (generatedNormalIngredients.Count + generatedRareIngredients.Count < maxIngredientsNum)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Only drops the reference from the tracking lists, freeing capacity for later spawns; the
    /// GameObject itself is not destroyed here.
    /// </summary>
    public void DestroyIngredient(GameObject ingredient)
    {
        for (int i = 0; i < generatedNormalIngredients.Count; ++i)
        {
            if (generatedNormalIngredients[i] == ingredient)
            {
                generatedNormalIngredients.Remove(generatedNormalIngredients[i]);
            }
        }

        for (int i = 0; i < generatedRareIngredients.Count; ++i)
        {
            if (generatedRareIngredients[i] == ingredient)
            {
                generatedRareIngredients.Remove(generatedRareIngredients[i]);
            }
        }
    }
}
