using UnityEngine;

/// <summary>
/// The scream/sonic boom of the player pushes the enemy away with a giant force when it collides
/// into the enemy.
/// </summary>
public class SonicboomForce : MonoBehaviour {
    
    // The sonic boom force value
    public float SonicboomForceValue = 10000f;

    /// <summary>
    /// The enemy is pushed away from the sonic boom by the force value once they collide, and dies after a delay.
    /// Only the enemy with the tag "Enemy" gets affected by the sonic boom's force.
    /// </summary>
    private void OnTriggerEnter(Collider other) {

        if (other.tag == "Enemy") {

            // The push points from the boom's centre to the boat, so boats are driven outward
            // along that line.
            Vector3 forceDirection = other.transform.position-transform.position;
            forceDirection = forceDirection.normalized;

            other.GetComponent<Rigidbody>().AddForce(forceDirection*SonicboomForceValue);
            // Triggering again while the boat is still within the 2 second death delay pushes it
            // and scores it again.
            other.GetComponent<Enemy>().DieLater();
        }

    }
}
