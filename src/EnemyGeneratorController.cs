using UnityEngine;

public class EnemyGeneratorController : MonoBehaviour
{

    public float spawnTime;
    public GameObject enemy;
    public GameObject enemyPos;

    private float currentTime;

    // Start is called before the first frame update
    void Start()
    {
        currentTime = 0;
    }

    // Update is called once per frame
    void Update()
    {
        currentTime += Time.deltaTime;

        // At most one spawn per interval, with the timer restarting at 0.
        if (currentTime > spawnTime) {
            GenerateEnemy();
            currentTime = 0;
        }
    }

    void GenerateEnemy() {
        // The enemy spawns as a child of `enemyPos`, so it starts at that transform and moves with
        // it.
        Instantiate(enemy, enemyPos.transform);
    }
}
