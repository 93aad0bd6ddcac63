using System.Collections;
using UnityEngine;

/// <summary>
/// This script controls all the actions of the player, including movement, rotation, and screaming effect.
/// It also controls their sonic boom.
/// </summary>
public class DuckInput : MonoBehaviour {

    private enum SonicState {
        Ready,
        Screaming,
        Cooldown
    }

    private SonicState sonicState;

    // The GameObject for the sonic boom
    public GameObject SonicboomDamage;

    // Particle system of the player's hair giving particle effect when the scream ability is used
    public ParticleSystem SonicBoomParticleSys;

    // Time tracker for the Sonic Boom duration
    private float cooldownTracking;

    // Player's rotation speed
    public float RotationSpeed = 100f;

    // Expansion rate of the sonic boom
    private float sonicExpansionRate = 30f;

    // Length of the Scream. This would be the duration where the sonic boom disappears.
    private float ScreamTime = 1f;

    // Delay between each scream.
    private float ScreamDelay = 1f;

    // Cooldown of the scream.
    private float ScreamCooldown= 2f;

    /// <summary>
    /// Unity function called once per frame.
    /// If the cursor right clicked (or Z pressed) and the scream value is set to READY, the player gets a Sonic Boom.
    /// If Sonic Boom's damage zone collides with the enemy, the enemy is pushed away and destroyed.
    /// 
    /// If the scream button is pressed and scream value is COOLDOWN, nothing happens.
    /// Player's scream has a short duration (which is the sonic boom killing power). Once the scream ends,
    /// a delay is made so the player can't scream repeatedly.
    /// It takes time for the player to scream again after the scream duration and its delay 
    /// is done. (Cooldown). After the cooldown is completed, the player can use sonic boom (scream) again.
    /// </summary>
    private void Update() {

        // Only the Ready state accepts input; Screaming and Cooldown ignore the key until
        // SoundAttack sets Ready again.
        if (sonicState == SonicState.Ready) {
            if (Input.GetMouseButtonUp(1) || Input.GetKeyDown(KeyCode.Z)) {
                StartCoroutine("SoundAttack");

                // Resetting to zero empties the scream indicator at the moment the scream starts,
                // and the else branch then fills it each frame.
                cooldownTracking = 0f;
                SceneManagement.Instance.UpdateScreamCooldown(cooldownTracking / ScreamCooldown);
            }
        } else {
            if (sonicState == SonicState.Screaming) {
                // The boom moves forward at 30 units per second while screaming, so over the 1
                // second ScreamTime it travels about 30 units from where it started.
                SonicboomDamage.transform.Translate(Vector3.forward * (sonicExpansionRate * Time.deltaTime));
            }
            // The indicator fills over ScreamCooldown (2s), which equals ScreamTime plus
            // ScreamDelay, so it reaches 1 just as the state returns to Ready.
            cooldownTracking += Time.deltaTime;
            SceneManagement.Instance.UpdateScreamCooldown(cooldownTracking/ScreamCooldown) ;
        }
            

        // rotates the player when the left and right arrows are pressed
        float rot = Input.GetAxis("Horizontal") * RotationSpeed;
        rot *= Time.deltaTime;
        transform.Rotate(0, rot, 0);
    }

    /// <summary>
    /// The Sonic Boom gets activated with this function. The Sonic Boom expands in any direction that the player
    /// is facing. There's a duration when the Sonic Boom will disappear, after which, a delay will occur when 
    /// the sonic state becomes in COOLDOWN.
    /// </summary>
    IEnumerator SoundAttack() {

        SonicBoomParticleSys.Play();
        SonicboomDamage.GetComponent<AudioSource>().Play();

        SonicboomDamage.GetComponent<BoxCollider>().enabled = true;

        // Set before the first yield so the very next Update already moves the boom and no second
        // press starts another coroutine.
        sonicState = SonicState.Screaming;
        yield return new WaitForSeconds(ScreamTime);

        sonicState = SonicState.Cooldown;

        SonicboomDamage.GetComponent<BoxCollider>().enabled = false;

        SonicBoomParticleSys.Stop();
        // The boom goes back to the player before it is used again.
        SonicboomDamage.transform.position = transform.position;
        yield return new WaitForSeconds(ScreamDelay);

        sonicState = SonicState.Ready;

    }
}
