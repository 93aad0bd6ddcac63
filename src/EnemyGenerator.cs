using System.Collections;
using UnityEngine;

/// <summary>
/// Attach to a GameObject to create infinte enemies. Spawn delay and distance are negotiable.
/// This script continuously generates enemies until the player destroys the enemies up till the required KO requirements.
/// </summary>
public class EnemyGenerator : MonoBehaviour {
    
    public GameObject SpawnPrefab;

    public float SpawnDelay= 3f;
    public float SpawnDistance = 20f;

    void Start() {

        // Starts generating the enemies.
        StartCoroutine(SpawnObjects());
    }

    void Update() {

    }

    /// <summary>
    /// Function which spawns the prefabs from a distance, and gets repeated every specified amount of delay.
    /// </summary>
    IEnumerator SpawnObjects() {
        // The loop never ends on its own; it stops only when this object is disabled or destroyed.
        while (true) {
            // Spawning the enemies
            Instantiate(SpawnPrefab, RandomPosition(), Quaternion.identity);
            // Delay for the next set of enemies to be spawned
            yield return new WaitForSeconds(SpawnDelay);
        }
    }

    /// <summary>
    /// this function calculates the spawning position of the prefab. The spawning position is a vector calculated in such
    /// a way that all spawning positions of the prefabs (boats in our case) are random around the main camera, but created
    /// in a specified area from the main camera.
    /// </summary>
    Vector3 RandomPosition() {
        // Generate a random world heading every time; rotates about the y-axis
        Vector3 spawnPosition = Quaternion.Euler(0f, Random.value * 360, 0f) * Vector3.forward;
        return spawnPosition * SpawnDistance;
    }

}
