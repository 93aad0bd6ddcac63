// The host's part, played by Unity's player in the real game: it builds the scenes in code, reads typed
// commands, steps frames of 0.02 s and prints what the screen would show.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes {
    /// <summary>
    /// Must run before any LoadScene, which throws for a name not added. A repeated call just
    /// replaces the builders under the same names.
    /// </summary>
    public static void Register() {
        SceneManager.AddScene("Menu", Menu);
        SceneManager.AddScene("Game", Game);
    }

    public static void Menu() => new GameObject("Menu").AddComponent<MenuButtons>();

    /// <summary>
    /// Runs inside LoadScene after the old roots are destroyed, so every object made here joins the
    /// fresh scene. All fields are wired before the next frame, where Start is sent.
    /// </summary>
    public static void Game() {
        new GameObject("Water").transform.localScale = new Vector3(200, 1, 200);
        // A unit box centred at y = -1 has its top at -0.5, so the duck's unit box comes to rest
        // with its centre at y = 0.
        new GameObject("Ground").AddComponent<BoxCollider>().transform.position = new Vector3(0, -1, 0);

        var duck = new GameObject("Duck") { tag = "Player" };
        duck.AddComponent<Rigidbody>();
        duck.AddComponent<BoxCollider>();
        // Its radius starts at 0. Status prints that radius as the wave.
        duck.AddComponent<SphereCollider>().isTrigger = true;
        duck.AddComponent<AudioSource>();
        // The child's world position and rotation come from the duck's, so the boom moves with the
        // duck.
        var boom = new GameObject("Sonicboom");
        boom.transform.parent = duck.transform;
        boom.transform.localScale = new Vector3(4, 2, 2);
        var boomCollider = boom.AddComponent<BoxCollider>();
        boomCollider.isTrigger = true;
        boomCollider.enabled = false;
        boom.AddComponent<AudioSource>();
        boom.AddComponent<SonicboomForce>();
        var input = duck.AddComponent<DuckInput>();
        input.SonicboomDamage = boom;
        input.SonicBoomParticleSys = duck.AddComponent<ParticleSystem>();
        duck.AddComponent<DuckHealth>();
        var torus = new GameObject("Torus");
        torus.AddComponent<AudioSource>();
        // Starts at scale zero. The jump test expects it to grow after landing and shrink back to
        // zero.
        torus.transform.localScale = Vector3.zero;
        duck.AddComponent<JumpPower>().Torus = torus;

        // Kept out of the scene, so the original boat is never updated or found by tag; only
        // copies of it sail.
        var boat = GameObject.Prefab("Boat");
        boat.tag = "Enemy";
        boat.transform.localScale = new Vector3(1, 1, 2);
        boat.AddComponent<Rigidbody>().useGravity = false;
        boat.AddComponent<BoxCollider>();
        boat.AddComponent<Enemy>();
        new GameObject("EnemyGenerator").AddComponent<EnemyGenerator>().SpawnPrefab = boat;

        var scene = new GameObject("Canvas").AddComponent<SceneManagement>();
        scene.CurrentScore = new GameObject("CurrentScore").AddComponent<Text>();
        scene.TotalScore = new GameObject("TotalScore").AddComponent<Text>();
        scene.screamCooldown = new GameObject("ScreamCooldown").AddComponent<Image>();
        scene.jumpCooldown = new GameObject("JumpCooldown").AddComponent<Image>();
        scene.Hearts = Enumerable.Range(1, 5).Select(i => new GameObject("Heart" + i).AddComponent<Image>()).ToArray();
        scene.GameOverScreen = new GameObject("GameOverScreen");
        scene.GameOverScreen.AddComponent<MenuButtons>();
        scene.WinImage = new GameObject("WinImage");
        scene.LoseImage = new GameObject("LoseImage");
        // Inactive objects are skipped by Find and by the frame loop, so these get no Start or
        // Update until shown.
        foreach (GameObject hidden in new[] { scene.GameOverScreen, scene.WinImage, scene.LoseImage }) hidden.SetActive(false);
    }
}

public static class Program {
    public const float FrameTime = 0.02f;

    public static void Main() {
        Scenes.Register();
        SceneManager.LoadScene("Menu");
        string line;
        // Ends when a command has called Application.Quit or input runs out. The flag is checked
        // before reading, so lines after a quit stay unread.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null) {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            float seconds = FrameTime;
            // Only left, right and wait take a duration: exactly one non-negative number in
            // invariant form, as in "wait 1.5". Other commands run one frame and ignore extra
            // words.
            if (words[0] is "left" or "right" or "wait" && (words.Length != 2
                || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0)) {
                Console.WriteLine($"bad number: {line}");
                continue;
            }
            // Looked up for every command, since the object holding MenuButtons changes when
            // scenes load or the game-over screen appears.
            MenuButtons menu = UnityEngine.Object.FindObjectOfType<MenuButtons>();
            switch (words[0]) {
                // The when clause makes this case win for play and quit without a menu, so the
                // next two cases run only with a menu present.
                case "play" or "quit" when menu == null: Console.WriteLine("no menu on screen"); break;
                case "play": menu.PlayButton(); break;
                // continue skips the frame and the status line, so a quit prints nothing.
                case "quit": menu.QuitButton(); continue;
                case "z": Input.PressKey(KeyCode.Z); break;
                case "x": Input.PressKey(KeyCode.X); break;
                case "lclick": Input.ReleaseMouseButton(0); break;
                case "rclick": Input.ReleaseMouseButton(1); break;
                case "left": Input.HoldHorizontal(-1); break;
                case "right": Input.HoldHorizontal(1); break;
                case "wait": break;
                default: Console.WriteLine($"unknown command: {line}"); continue;
            }
            Frames(seconds);
            // The arrows are released after the command's frames, so a turn lasts only its stated
            // time.
            Input.HoldHorizontal(0);
            Console.WriteLine(Status());
        }
    }

    // At least one frame.
    public static void Frames(float seconds) {
        // The count depends only on seconds: 1 s gives Round(50) = 50 frames, and 0 gives 0,
        // raised to 1 frame.
        for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds / FrameTime)); i++) PlayerLoop.Frame(FrameTime);
    }

    // Degrees clockwise from +z, seen from above.
    public static float Heading(Vector3 v) => (MathF.Atan2(v.x, v.z) * 180 / MathF.PI + 360) % 360;

    /// <summary>
    /// One line per command: in the menu, the commands; in the game, time, the duck's heading and
    /// height, the boom, each boat, score, hearts, cooldowns, wave, torus scale and any result.
    /// </summary>
    static string Status() {
        GameObject duck = GameObject.Find("Duck");
        if (duck == null) return "menu: play, quit";
        SceneManagement scene = SceneManagement.Instance;
        Transform boom = duck.GetComponent<DuckInput>().SonicboomDamage.transform;
        // Offsets from the duck, so a boat 10 units along +x from it reads 90°@10.0.
        var boats = GameObject.FindGameObjectsWithTag("Enemy").Select(b => b.transform.position - duck.transform.position)
            .Select(d => $"{Heading(d):F0}°@{d.magnitude:F1}");
        return $"t={Time.time:F2} heading={Heading(duck.transform.rotation * Vector3.forward):F0} height={duck.transform.position.y:F2}"
            + $" boom={boom.position} {(boom.GetComponent<BoxCollider>().enabled ? "on" : "off")} boats=[{string.Join(" ", boats)}]"
            + $" score={scene.CurrentScore.text}/{scene.TotalScore.text} hearts={scene.Hearts.Count(h => !h.destroyed)}"
            + $" scream={scene.screamCooldown.fillAmount:F2} jump={scene.jumpCooldown.fillAmount:F2}"
            + $" wave={duck.GetComponent<SphereCollider>().radius:F1} torus={duck.GetComponent<JumpPower>().Torus.transform.localScale}"
            + (scene.WinImage.activeSelf ? " WIN" : "") + (scene.LoseImage.activeSelf ? " LOSE" : "");
    }
}
