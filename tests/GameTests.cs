/*
 * Drives the game through the example's scene builders and frame stepper. Play loads the menu,
 * presses Play and runs one frame. Calm can then stop spawning and sink the boats, and Boat places
 * copies of the scene's prefab. Each test then steps time with Wait and checks the UI, bodies and
 * flags. Scene roots, time, input and random state are engine statics shared between tests, and no
 * helper here resets Time.time. Input set before a Wait is seen only in that Wait's first frame.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is static: every test is in this one class, so none run in parallel.
public class GameTests {
    /// <summary>
    /// Set by every Play from the newly built generator, so Boat copies the prefab of the scene now
    /// loaded rather than one from an earlier test.
    /// </summary>
    static GameObject boatPrefab;

    static SceneManagement Scene => SceneManagement.Instance;

    // Loads the menu as the example does, clicks Play and runs its frame.
    static GameObject Play() {
        // AddScene overwrites by name, so registering again in each test is harmless.
        Scenes.Register();
        SceneManager.LoadScene("Menu");
        Object.FindObjectOfType<MenuButtons>().PlayButton();
        // One frame: Program.Frames runs at least one. In it the Game scene's behaviours get
        // Start, and by its end one boat already exists, as the spawn test shows.
        Wait(0);
        boatPrefab = Object.FindObjectOfType<EnemyGenerator>().SpawnPrefab;
        return GameObject.Find("Duck");
    }

    static void Wait(float seconds) => Program.Frames(seconds);

    // Stops the spawns and sinks the boats, so that a test places its own.
    static void Calm() {
        // An inactive object is left out of GameObject.All, so the generator gets no Update and
        // its coroutines are dropped at the next frame. FindObjectOfType can no longer find it
        // either, so Calm works once per game.
        Object.FindObjectOfType<EnemyGenerator>().gameObject.SetActive(false);
        // Boats returns an array, so destroying inside the loop does not disturb the enumeration.
        foreach (GameObject boat in Boats()) Object.Destroy(boat);
    }

    /// <summary>
    /// The copy is a new root, active and tagged Enemy like the prefab, so Boats and the physics
    /// step see it at once.
    /// </summary>
    static GameObject Boat(Vector3 position) => Object.Instantiate(boatPrefab, position, Quaternion.identity);

    static GameObject[] Boats() => GameObject.FindGameObjectsWithTag("Enemy");

    /// <summary>
    /// The Hearts array keeps its references after Destroy, so lost hearts are counted by their
    /// destroyed flag.
    /// </summary>
    static int HeartsLeft() => Scene.Hearts.Count(h => !h.destroyed);

    [Fact]
    public void PlayFromTheMenuStartsTheGame() {
        Play();
        Assert.Equal("0", Scene.CurrentScore.text);
        Assert.Equal("10", Scene.TotalScore.text);
        Assert.Equal(5, HeartsLeft());
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void QuitEndsTheProgram() {
        var screen = new StringWriter();
        System.Console.SetIn(new StringReader("quit\nwait 1\n"));
        System.Console.SetOut(screen);
        Application.quitRequested = false;
        Program.Main();
        Assert.True(Application.quitRequested);
        Assert.Equal("", screen.ToString());
    }

    [Fact]
    public void ArrowsTurnTheDuck() {
        GameObject duck = Play();
        Input.HoldHorizontal(1);
        Wait(1);
        Input.HoldHorizontal(0);
        // Starting at heading 0, holding right for 50 frames is expected to give 100°, about 2° a
        // frame, compared to one decimal place.
        Assert.Equal(100, Program.Heading(duck.transform.rotation * Vector3.forward), 1);
    }

    [Fact]
    public void ScreamSendsTheBoomAheadThenCoolsDown() {
        GameObject duck = Play();
        DuckInput input = duck.GetComponent<DuckInput>();
        GameObject boom = input.SonicboomDamage;
        Input.PressKey(KeyCode.Z);
        Input.PressKey(KeyCode.X);
        Wait(0);
        Assert.True(input.SonicBoomParticleSys.isPlaying && boom.GetComponent<AudioSource>().isPlaying);
        Assert.True(boom.GetComponent<BoxCollider>().enabled);
        Assert.Equal(0, Scene.screamCooldown.fillAmount);
        Wait(0.5f);
        // The boom is expected 15 units from the duck after 0.5 s, a speed of 30 units/s, checked
        // to two decimals.
        Assert.Equal(15, (boom.transform.position - duck.transform.position).magnitude, 2);
        Wait(0.5f);
        Assert.False(boom.GetComponent<BoxCollider>().enabled || input.SonicBoomParticleSys.isPlaying);
        // The cooldown fills at 0.5 per second: half full one second after the press and full
        // after two.
        Assert.Equal(0.5, Scene.screamCooldown.fillAmount, 2);
        // It ended in the air; it is back at the duck once the duck has landed.
        Wait(1);
        Assert.True((boom.transform.position - duck.transform.position).magnitude < 1e-4);
        Assert.Equal(1, Scene.screamCooldown.fillAmount, 2);
        Input.ReleaseMouseButton(1);
        Wait(0);
        Assert.True(boom.GetComponent<BoxCollider>().enabled);
    }

    [Fact]
    public void BoomPushesABoatScoresAndTheBoatDiesTwoSecondsLater() {
        Play();
        Calm();
        GameObject boat = Boat(new Vector3(0, 0, 10));
        Input.PressKey(KeyCode.Z);
        Wait(0.3f);
        Assert.Equal("1", Scene.CurrentScore.text);
        Assert.True(boat.GetComponent<Rigidbody>().velocity.z > 0);
        Wait(1.7f);
        Assert.False(boat.destroyed);
        Wait(0.3f);
        Assert.True(boat.destroyed);
    }

    [Fact]
    public void JumpLandsWithAWaveThatBlowsBoatsAway() {
        GameObject duck = Play();
        Calm();
        GameObject boat = Boat(new Vector3(10, 0, 0));
        // With Enemy disabled the boat stays put, so only the wave moves it.
        boat.GetComponent<Enemy>().enabled = false;
        GameObject torus = duck.GetComponent<JumpPower>().Torus;
        SphereCollider wave = duck.GetComponent<SphereCollider>();
        Input.ReleaseMouseButton(0);
        Wait(0.5f);
        Assert.True(duck.transform.position.y > 1);
        Wait(0.8f);
        // The ground's top is at y = -0.5 and the duck's box is half a unit deep, so landed means
        // y = 0 to two decimals.
        Assert.Equal(0, duck.transform.position.y, 2);
        Assert.True(wave.radius > 0 && torus.GetComponent<AudioSource>().isPlaying);
        Wait(1.7f);
        // The boat sits at +x from the duck at the origin, so a positive x velocity means it was
        // blown away from the duck.
        Assert.True(boat.GetComponent<Rigidbody>().velocity.x > 0);
        Assert.InRange(torus.transform.localScale.x, 1, 79);
        Wait(1.3f);
        Assert.Equal(0, wave.radius);
        Assert.Equal(0, torus.transform.localScale.magnitude);
        Assert.True(Scene.jumpCooldown.fillAmount < 1);
        Wait(2);
        Assert.Equal(1, Scene.jumpCooldown.fillAmount);
    }

    [Fact]
    public void ABoatSpawnsEveryThreeSecondsTwentyAwayAtARandomHeading() {
        Random.InitState(1);
        Play();
        GameObject first = Boats().Single();
        Vector3 start = first.transform.position;
        // Rounded to a whole number, since the first boat may already have sailed a frame, 9
        // units/s × 0.02 s = 0.18, before this read.
        Assert.Equal(20, start.magnitude, 0);
        // Play's frame plus the 149 frames of Wait(2.98) make 150 frames (3.00 s) with only the
        // first boat. The 151st frame brings the second.
        Wait(2.98f);
        Assert.All(Boats(), b => Assert.Same(first, b));
        Wait(0);
        Vector3 next = Boats().Single(b => b != first).transform.position;
        Assert.Equal(20, next.magnitude, 3);
        Assert.NotEqual(Program.Heading(start), Program.Heading(next), 0);
    }

    [Fact]
    public void BoatsSailAtTheDuckAndDieOnTouchingIt() {
        // A fixed seed makes the spawn heading repeat from run to run.
        Random.InitState(2);
        Play();
        GameObject boat = Boats().Single();
        float start = boat.transform.position.magnitude;
        Wait(1);
        Vector3 at = boat.transform.position;
        // After 1 s the boat is expected 9 units nearer, to one decimal place.
        Assert.Equal(start - 9, at.magnitude, 1);
        Assert.Equal(0, at.y);
        // The duck is at the origin, so facing the duck means forward equals minus the boat's
        // normalized position, and their sum is near zero.
        Assert.True((boat.transform.rotation * Vector3.forward + at.normalized).magnitude < 1e-3);
        Wait(1.5f);
        Assert.True(boat.destroyed);
    }

    [Fact]
    public void ABoatCostsAHeartAndNoHeartsLose() {
        Random.InitState(3);
        GameObject duck = Play();
        DuckHealth health = duck.GetComponent<DuckHealth>();
        Wait(2.5f);
        Assert.Equal(4, health.CurrentHealth);
        Assert.True(Scene.Hearts[4].destroyed);
        Assert.Equal(4, HeartsLeft());
        Assert.True(duck.GetComponent<AudioSource>().isPlaying);
        Assert.False(Scene.GameOverScreen.activeSelf);
        // With one heart left, the next boat to arrive ends the game.
        health.CurrentHealth = 1;
        Wait(3);
        Assert.True(Scene.GameOverScreen.activeSelf && Scene.LoseImage.activeSelf && !Scene.WinImage.activeSelf);
        float stopped = Time.time;
        Wait(1);
        // timeScale 0 makes Frame's deltaTime 0, so Time.time stops and physics is skipped.
        Assert.Equal(stopped, Time.time);
    }

    [Fact]
    public void TenKillsWin() {
        Play();
        Calm();
        // Ten boats at z = 3, 5.5, … up to 25.5, all on the boom's path ahead of the duck and
        // within the 30 units it covers in 1 s.
        for (int i = 0; i < 10; i++) Boat(new Vector3(0, 0, 3 + 2.5f * i));
        Input.PressKey(KeyCode.Z);
        Wait(1);
        Assert.Equal("10", Scene.CurrentScore.text);
        Assert.True(Scene.GameOverScreen.activeSelf && Scene.WinImage.activeSelf && !Scene.LoseImage.activeSelf);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void PlayOnTheGameOverScreenStartsANewGame() {
        GameObject duck = Play();
        duck.GetComponent<DuckHealth>().CurrentHealth = 1;
        Wait(2.5f);
        Assert.Equal(0, Time.timeScale);
        // In the Game scene the only MenuButtons is on GameOverScreen, which FindObjectOfType can
        // find only now that it is active.
        Object.FindObjectOfType<MenuButtons>().PlayButton();
        // The frame still runs at timeScale 0 and delivers Start to the new scene.
        Wait(0);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(5, HeartsLeft());
        Assert.False(Scene.GameOverScreen.activeSelf);
    }

    [Fact]
    public void PressesWhileNotReadyChangeNothing() {
        GameObject duck = Play();
        Calm();
        Input.PressKey(KeyCode.Z);
        Input.PressKey(KeyCode.X);
        Wait(0.5f);
        Input.PressKey(KeyCode.Z);
        Input.PressKey(KeyCode.X);
        Wait(0);
        // 0.25 shows the second press did not restart the cooldown.
        Assert.Equal(0.25, Scene.screamCooldown.fillAmount, 2);
        Assert.True(Scene.jumpCooldown.fillAmount > 0.05);
        Wait(1);
        Input.ReleaseMouseButton(1);
        Wait(0);
        Assert.False(duck.GetComponent<DuckInput>().SonicboomDamage.GetComponent<BoxCollider>().enabled);
        // The cooldown fills 0.5/s × 0.02 s = 0.01 a frame. From 0.25, Wait(1) adds 50 frames and
        // Wait(0) one more: 0.25 + 0.51 = 0.76. The right click at 0.75 was refused.
        Assert.Equal(0.76, Scene.screamCooldown.fillAmount, 2);
    }

    [Fact]
    public void ABoatAboveTheWaterSailsOnlyOnceDown() {
        Play();
        Calm();
        // Boats have gravity off, so this one stays at y = 5.
        GameObject boat = Boat(new Vector3(0, 5, 10));
        Wait(1);
        Assert.Equal(10, boat.transform.position.z, 3);
        boat.transform.position = new Vector3(0, 0, 10);
        Wait(0.5f);
        // Once at water level it sails 9 × 0.5 = 4.5 units toward the duck: 10 − 4.5 = 5.5.
        Assert.Equal(5.5, boat.transform.position.z, 1);
    }

    [Fact]
    public void OnlyEnemiesArePushedScoreOrCostAHeart() {
        GameObject duck = Play();
        Calm();
        GameObject log = Boat(new Vector3(0, 0, 8));
        // Untagged, the copy is expected to ignore boom and jump, score nothing and cost no heart.
        log.tag = "Untagged";
        log.GetComponent<Enemy>().enabled = false;
        Input.PressKey(KeyCode.Z);
        Input.PressKey(KeyCode.X);
        Wait(3);
        Assert.Equal(0, log.GetComponent<Rigidbody>().velocity.magnitude);
        Assert.Equal("0", Scene.CurrentScore.text);
        Assert.Equal(5, duck.GetComponent<DuckHealth>().CurrentHealth);
        log.GetComponent<Enemy>().enabled = true;
        Wait(1.5f);
        // Re-enabled, it sails the 8 units to the duck and is destroyed within 1.5 s, yet all five
        // hearts remain.
        Assert.True(log.destroyed);
        Assert.Equal(5, HeartsLeft());
    }
}
