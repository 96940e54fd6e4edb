using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Spawns customers into two fixed slots. The slot index chosen here is also the UI index handed to
/// `Customer`.
/// </summary>
public class CustomerGeneratorController : MonoBehaviour
{

    private static CustomerGeneratorController s_customerGeneratorController;
    public GameObject[] customerPos; // 0: normal 1: impatient customer

    public GameObject[] customerOrderUI;
    public Text[] customerFeedbackText; // 0: angry text 1: happy text
    public Slider[] customerTimerBar; // 0: normal customer wait time UI 1: impatient customer time UI
    public Image[] customerTimeBarImage;

    public List<GameObject> customersList;
    public GameObject customer;
    public float specialCustomerGenerateTime;
    public GameObject specialCustomer;

    [ReadOnly]
    public GameObject[] currentCustomersList; // length == 2, 0 null -> normal customer 1 null -> impatient customer
    [ReadOnly]
    public int currentCustomerIndex;

    public float spawnTime;
    public float firstCustomerTime;

    private float currentTime;
    private bool willSpawn;
    private bool ableSpawn;
    private bool ableSpawnSpecialCustomer;

    /// <summary>
    /// Only the first instance is kept, and later ones destroy their GameObject.
    /// </summary>
    void Awake()
    {
        if (s_customerGeneratorController == null) 
        {
            s_customerGeneratorController = this;            
        } else {
            Destroy(gameObject);
        }            


    }

    // Start is called before the first frame update
    void Start()
    {
        
    
        ableSpawnSpecialCustomer = false;

        // The timer starts at `spawnTime - firstCustomerTime`, so the first spawn comes after
        // `firstCustomerTime`. With 10 and 2, the first customer appears after 2 seconds.
        currentTime = spawnTime - firstCustomerTime;
        currentCustomerIndex = 0;
        // initial current list
        for (int i = 0; i < 2; i ++) {
            currentCustomersList[i] = null;
        }
    }

    // Update is called once per frame
    void Update()
    {
        currentTime += Time.deltaTime;

        if (currentTime > spawnTime) {

            // Subtracts the elapsed interval, just over `spawnTime`, from the countdown to the
            // special customer.
            specialCustomerGenerateTime -= currentTime;

            willSpawn = true;

            currentTime = 0;

            if (specialCustomerGenerateTime <= 0) {
                ableSpawnSpecialCustomer = true;
                // A further special customer only comes after another 1000 counted seconds.
                specialCustomerGenerateTime = 1000;
            }
        }
       
        // `willSpawn` stays true while both slots are full, so spawning is retried every frame
        // until a slot frees.
        if (willSpawn) {
            SpawnCustomer();
        }
    }

    void SpawnCustomer() {

        ableSpawn = IsAbleSpawn();

        // spawn customer only when there is empty space
        if (ableSpawn) {
            // determine spawn index
            int index = -1;
            // The lowest free slot wins. `IsAbleSpawn` has already ensured that one exists.
            for (int i = 0; i < 2; i ++) {
                if (currentCustomersList[i] == null) {
                    index = i;
                    break;
                }
            }

            // determine whether to spawn special customer
            GameObject generatedCustomer;
            if (ableSpawnSpecialCustomer) {
                // impatient customer
                generatedCustomer = Instantiate(specialCustomer, customerPos[index].transform.position, Quaternion.identity);
                ableSpawnSpecialCustomer = false;

                generatedCustomer.SetActive(true);
            }
            // normal customer 
            else {
                // ordinary customer from the list, default customer when the list runs out
                if (currentCustomerIndex > customersList.Count-1) {
                    // Past the end of `customersList` the default prefab is used. Before that, the
                    // list plays in order.
                    generatedCustomer = Instantiate(customer, customerPos[index].transform.position, Quaternion.identity);
                    generatedCustomer.SetActive(true);
                } else {
                    generatedCustomer = Instantiate(customersList[currentCustomerIndex], customerPos[index].transform.position, Quaternion.identity);
                    generatedCustomer.SetActive(true);

                } 
                
                // Counts ordinary customers only, so a special spawn skips no list entry.
                currentCustomerIndex ++;
                   
            }

            generatedCustomer.GetComponent<Customer>().SetCustomerIndex(index);
            currentCustomersList[index] = generatedCustomer;
            willSpawn = false;
        }
    }

    bool IsAbleSpawn() {
        // loop check if there is space for new customer
        for(int i = 0; i < 2; i ++) {
            if (currentCustomersList[i] == null) {
                return true;
            }
        }

        return false;
    }

    public void RemoveCustomer(GameObject gameObject) {

        // The object must be in a slot. `IndexOf` gives -1 otherwise, and indexing with -1 throws.
        int index = System.Array.IndexOf(currentCustomersList, gameObject);
        currentCustomersList[index] = null;
    }

    public void CustomerGetServed(int customerIndex) {
        Customer getCustomer;
        
        getCustomer = currentCustomersList[customerIndex].GetComponent<Customer>();
    }
}
