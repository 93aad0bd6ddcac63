// Stand-in for Unity, written for this game: the frame (Start, physics, Update, coroutines), time, input and quitting.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

    // Host-side: Unity's player loop, one call a frame.
    public static class PlayerLoop {
        class Routine {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float wait;
            public int frame;
        }

        static readonly List<Routine> routines = new List<Routine>();
        static int frame;

        public static void Frame(float seconds) {
            frame++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> fresh;
            while ((fresh = Behaviours().Where(b => !b.started).ToList()).Count > 0) {
                foreach (MonoBehaviour behaviour in fresh) {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            if (Time.deltaTime > 0) Physics.Simulate(Time.deltaTime);
            foreach (MonoBehaviour behaviour in Behaviours()) {
                if (behaviour.started) Send(behaviour, "Update");
            }
            foreach (Routine routine in routines.ToList()) {
                if (!routine.owner.gameObject.activeInHierarchy || routine.owner.destroyed) {
                    routines.Remove(routine);
                } else if (routine.frame != frame && (routine.wait -= Time.deltaTime) <= 1e-4f && !Next(routine)) {
                    routines.Remove(routine);
                }
            }
            Input.EndFrame();
        }

        static List<MonoBehaviour> Behaviours() =>
            GameObject.All().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();

        // Calls the method of that name, private too, unless its object was destroyed earlier in the frame.
        internal static void Send(MonoBehaviour behaviour, string method, params object[] args) {
            if (behaviour.destroyed || behaviour.gameObject.destroyed) return;
            behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        // Runs to the first yield at once; resumes after Update once the wait is over.
        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps) {
            var routine = new Routine { owner = owner, steps = steps, frame = frame };
            if (Next(routine)) routines.Add(routine);
        }

        static bool Next(Routine routine) {
            if (!routine.steps.MoveNext()) return false;
            routine.wait = (routine.steps.Current as WaitForSeconds)?.seconds ?? 0;
            return true;
        }
    }

    public class WaitForSeconds {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public enum KeyCode { X, Z }

    public static class Input {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly HashSet<int> buttonsUp = new HashSet<int>();
        static float horizontal;

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        public static bool GetMouseButtonUp(int button) => buttonsUp.Contains(button);

        public static float GetAxis(string axisName) => axisName == "Horizontal" ? horizontal : 0;

        // Host-side: seen during the next frame only.
        public static void PressKey(KeyCode key) => keysDown.Add(key);

        // Host-side: seen during the next frame only.
        public static void ReleaseMouseButton(int button) => buttonsUp.Add(button);

        // Host-side: the arrows held, -1 (left), 0 or 1 (right), until changed.
        public static void HoldHorizontal(float value) => horizontal = value;

        internal static void EndFrame() {
            keysDown.Clear();
            buttonsUp.Clear();
        }
    }

    public static class Application {
        // Host-side: the player ends once this is set.
        public static bool quitRequested;

        public static void Quit() => quitRequested = true;
    }
}
