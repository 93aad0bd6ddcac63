using UnityEngine;

/// <summary>
/// Calculates the health of the player. Each collision with the enemy reduces the current health of the player
/// by 1. If the health reaches 0, the player loses.
/// </summary>
public class DuckHealth : MonoBehaviour {
   
    // Current Health of the player
    public int CurrentHealth;
   
    // Total health of the player. Health can go back up to total health if the player collects POW upgrades.
    public int TotalHealth = 5;

    /// <summary>
    /// Health is reset here rather than in the field initializer, so a value set in the Inspector
    /// for CurrentHealth is always overwritten by TotalHealth at start.
    /// </summary>
    private void Start() {
        CurrentHealth = TotalHealth;
    }

    /// <summary>
    /// This function is called when this collider/rigidbody has begun touching another collider/rigidbody.
    /// If the collison is with an enemy, the player gets hurt and plays an audio of losing health.
    /// If the player's health reaches 0, the game ends and the player loses.
    /// </summary>
    private void OnCollisionEnter(Collision other) {

        if (other.gameObject.tag == "Enemy") {
            CurrentHealth -= 1;
            // CurrentHealth is already decremented, so with 5 hearts the first hit removes
            // Hearts[4]. A hit at zero or below would index Hearts[-1].
            SceneManagement.Instance.DeductHeart(CurrentHealth);

            GetComponent<AudioSource>().Play();
        }

        // This check runs on every collision, not only enemy ones, so health already at zero also
        // ends the game on any later contact.
        if(CurrentHealth <= 0 ) {
            SceneManagement.Instance.GameOverLose();
        }
        
    }

    
}
