using UnityEngine;



/// <summary>
/// Has no behaviour of its own, and both methods are empty.
/// </summary>
public class IngredientCollection : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }



}
