using System.Collections;
using UnityEngine;

/// <summary>
/// Attaches what each enemy will do once it spawns. This includes direction, health, velocity, destruction and damaging the player.
/// </summary>
public class Enemy : MonoBehaviour {
    // Delay of enemy death once attacked by JumpShock or sonic boom
    private float deathFromWeaponDelay = 2f;

    // Enemy velocity.
    public float Speed = 9f;

    /// <summary>
    /// Called when the script is loaded.
    /// </summary>
    void Start() {
        // Triggers once the enemies spawn. They face the main Camera.
        transform.LookAt(Vector3.zero);
    }

    /// <summary>
    /// Once enemies spawn, they face the main camera. In terms of movement for the middle prefabs, the boats only move
    /// once they are down at the water's height.
    /// </summary>
    private void Update() {

        // Looked up by name every frame; there must be an object called "Water" or the next line
        // throws.
        GameObject water = GameObject.Find("Water");

        // When the enemy reaches the water, it moves forward. When it moves, it faces the main camera (player).
        if (transform.position.y <= water.transform.position.y + (transform.localScale.y * 0.5f)
            + water.transform.localScale.y * 0.5f) {

            Rigidbody enemy = GetComponent<Rigidbody>();
            enemy.transform.Translate(Vector3.forward * Speed * Time.deltaTime);
            // Looking at the centre with the boat's own y keeps it level instead of tilting it
            // toward the origin.
            enemy.transform.LookAt(new Vector3(0, enemy.transform.position.y, 0));
        }
    }

    private void OnCollisionEnter(Collision other) {
        if(other.gameObject.tag == "Player") {
            DieNow();
        }
        
    }

    /// <summary>
    /// Used for self-destruction of enemy upon collision with the player.
    /// If the player is hit, the enemy gets destroyed.
    /// </summary>
    private void DieNow() {
        Destroy(gameObject);
    }

    /// <summary>
    /// Called when the enemy gets hit by JumpShock or sonic boom. The player (and the object with these weapons) get added
    /// one score and wait for a delay of 2 seconds before destroying the enemy.
    /// </summary>
    public void DieLater() {
        // The score is added at once, not when the boat is destroyed, so each call counts again
        // even for a boat that is already dying.
        SceneManagement.Instance.AddScore();
        StartCoroutine(DieAfter(deathFromWeaponDelay));
       }

    IEnumerator DieAfter(float delay) {
        
        yield return new WaitForSeconds(delay);

        Destroy(gameObject);
    }
}
