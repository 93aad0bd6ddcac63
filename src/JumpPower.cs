using System.Collections;
using UnityEngine;

/// <summary>
/// Enables the claims when the player uses Power (key- X) of jumping and producing a giant velocity and extent to torus when landing.
/// The Torus grows in size after the player lands on the ground.
/// The enemies within the circle/sphere of the torus (attack zone) get blown away.
/// This also comes with an indicator on mini-torus, which activates the upper half part of it, and gets de-activated when the
/// power is on cooldown.
/// </summary>
public class JumpPower : MonoBehaviour {

    private enum WaveState {
        Ready,
        Jumping,
        Waving,
        Cooldown
    }

    private WaveState waveState;

    // Giant Torus
    public GameObject Torus;

    // Time tracker for the cooldown
     private float cooldownTracking;

    // Final size of the Torus to be expanded
    public Vector3 torusScale = new Vector3(80, 50, 80);

    // Expansion rate (lower the value, the slower the expansion and vice versa)
    private float WaveExpRate= 0.2f;

    // Explosion force applied to enemies caught by the shockwave
    public float WaveForce = 700f;

    // Rate of expansion of the attack zone after landing in the ground when the player turns the torus on
    private float ExpansionRate= 6f;

    // Time that the player stays in the air from ground.
    private float JumpDuration = 1.2f;

    // Duration that torus stays expanded
    private float WaveDuration = 3f;

    // Delay between 2 Shockwaves once the waves are cooled down
    private float WaveDelay = 2f;

    // Time that it takes for the torus to expand and dissappear when the player is in the air, after landing, 
    // and after the cooldown has ended
    private float WaveCooldown = 6.2f;


    /// <summary>
    /// Unity function called once per frame.
    /// When the player clicks the left mouse or presses the key "X", the player takes off to the sky and shockwaves appear on the ground.
    /// This state can only occur once every x amount of seconds, x being the time that each cooldown takes.
    /// When the torus gets into contact with enemies in the pre-determined size, the enemy gets blown away.
    /// </summary>
    private void Update() {

        switch (waveState) {
            case WaveState.Ready:
                // Only Ready accepts input, so the WaveAttack coroutine can't overlap itself.
                if (Input.GetMouseButtonUp(0) || Input.GetKeyDown(KeyCode.X)) {
                    StartCoroutine("WaveAttack");
                }
                break;
            case WaveState.Waving:
                // The trigger sphere grows 6 units per second, so over the 3 second WaveDuration
                // the radius grows by about 18.
                GetComponent<SphereCollider>().radius += ExpansionRate * Time.deltaTime;

                // The Lerp closes 0.2 times deltaTime of the remaining gap each frame, so in 3
                // seconds the torus gets only part way to torusScale.
                Torus.transform.localScale = Vector3.Lerp(Torus.transform.localScale,
                    torusScale, WaveExpRate * Time.deltaTime);
                break;
        }

        if (waveState != WaveState.Ready) {
            // The indicator fills over WaveCooldown (6.2s), the sum of JumpDuration, WaveDuration
            // and WaveDelay (1.2 + 3 + 2).
            cooldownTracking += Time.deltaTime;
            SceneManagement.Instance.UpdateJumpCooldown(cooldownTracking/WaveCooldown);


        }
    }

    /// <summary>
    /// JumpShock controls the jump and shockwaves upon landing from the sky to the ground. 
    /// There's a force that goes upwards based on the jump duration.
    /// The torus expands after the player lands and only affects enemies within the bounds of the torus upon contact.
    /// There's a pre-determined amount of seconds being the time for the torus to stay in place.
    /// After the torus is finished, it the cooldown goes back to being READY.
    /// </summary>
    IEnumerator WaveAttack() {

        // This is a single impulse with the default force mode, and the coroutine doesn't check
        // whether the player is grounded.
        GetComponent<Rigidbody>().AddForce(300 * Vector3.up);
        waveState = WaveState.Jumping;

       cooldownTracking = 0f;
       SceneManagement.Instance.UpdateJumpCooldown(cooldownTracking/WaveCooldown);


        yield return new WaitForSeconds(JumpDuration);


        waveState = WaveState.Waving;
        

        Torus.GetComponent<AudioSource>().Play();
        yield return new WaitForSeconds(WaveDuration);
        waveState = WaveState.Cooldown;

        // The radius is reset only here, so the next wave starts from zero.
        GetComponent<SphereCollider>().radius = 0;

        Torus.transform.localScale = Vector3.zero;

       yield return new WaitForSeconds(WaveDelay);

       
        waveState = WaveState.Ready;
        // The indicator is set to full here because the accumulated time might fall slightly short
        // of 1.
        SceneManagement.Instance.UpdateJumpCooldown(1f);

        
    }

    /// <summary>
    /// Called when enemies come to contact with the giant torus shockwave. The torus adds explosion force that is
    /// proportional towards the distance of it's contact with the enemy.
    /// </summary>
    private void OnTriggerEnter(Collider other) {

        if (other.tag == "Enemy") {
            // The explosion centre is the world point (0, 1, 0) with radius 100, not the player's
            // position.
            other.GetComponent<Rigidbody>().AddExplosionForce(WaveForce, Vector3.up, 100);
        }
    }

    
}
