// Stand-in for Unity, written for this game: bodies, gravity, box and sphere colliders, and their messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

    public class Rigidbody : Component {
        public float mass = 1;
        public bool useGravity = true;
        public Vector3 velocity;

        // Unity's default force mode, over a step of 0.02 s.
        public void AddForce(Vector3 force) => velocity += force * (0.02f / mass);

        // Along the centre to the body, falling off to nothing at the radius.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) {
            Vector3 away = transform.position - explosionPosition;
            if (away.magnitude < explosionRadius) {
                AddForce(away.normalized * (explosionForce * (1 - away.magnitude / explosionRadius)));
            }
        }
    }

    public abstract class Collider : Component {
        public bool enabled = true;
        public bool isTrigger;

        // Half the size of its box along each axis.
        internal abstract Vector3 extents { get; }
    }

    public class BoxCollider : Collider {
        internal override Vector3 extents => transform.localScale * 0.5f;
    }

    public class SphereCollider : Collider {
        public float radius;

        internal override Vector3 extents {
            get {
                Vector3 scale = transform.localScale;
                return Vector3.one * (radius * Math.Max(scale.x, Math.Max(scale.y, scale.z)));
            }
        }
    }

    public class Collision {
        public GameObject gameObject;
    }

    public static class Physics {
        static List<(Collider, Collider)> touching = new List<(Collider, Collider)>();

        internal static void Simulate(float step) {
            List<GameObject> all = GameObject.All();
            foreach (Rigidbody body in all.Select(g => g.GetComponent<Rigidbody>()).Where(b => b != null)) {
                if (body.useGravity) body.velocity += new Vector3(0, -9.81f, 0) * step;
                body.transform.position += body.velocity * step;
            }
            List<Collider> colliders = all.SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();
            var overlaps = new List<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++) {
                for (int j = i + 1; j < colliders.Count; j++) {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.gameObject != b.gameObject && (a.GetComponent<Rigidbody>() != null || b.GetComponent<Rigidbody>() != null)
                        && Overlap(a, b)) {
                        overlaps.Add((a, b));
                    }
                }
            }
            List<(Collider, Collider)> before = touching;
            touching = overlaps;
            foreach ((Collider a, Collider b) in overlaps.Where(p => !before.Contains(p) && !before.Contains((p.Item2, p.Item1)))) {
                Enter(a, b);
                Enter(b, a);
            }
            foreach ((Collider a, Collider b) in overlaps) {
                PushOut(a, b);
                PushOut(b, a);
            }
        }

        static void Enter(Collider self, Collider other) {
            foreach (MonoBehaviour behaviour in self.gameObject.components.OfType<MonoBehaviour>().ToList()) {
                if (self.isTrigger || other.isTrigger) {
                    PlayerLoop.Send(behaviour, "OnTriggerEnter", other);
                } else {
                    PlayerLoop.Send(behaviour, "OnCollisionEnter", new Collision { gameObject = other.gameObject });
                }
            }
        }

        // Faces that only touch are apart; a sphere is tested against the nearest point of the other's box.
        static bool Overlap(Collider a, Collider b) {
            if (b is SphereCollider) (a, b) = (b, a);
            Vector3 gap = Gap(a, b);
            if (a is SphereCollider) {
                return new Vector3(Math.Max(-gap.x, 0), Math.Max(-gap.y, 0), Math.Max(-gap.z, 0)).magnitude < a.extents.x;
            }
            return gap.x > 0 && gap.y > 0 && gap.z > 0;
        }

        // Per axis, how deep the two boxes overlap (negative: apart); for a sphere a, how deep its centre is in b's box.
        static Vector3 Gap(Collider a, Collider b) {
            Vector3 d = a.transform.position - b.transform.position, ea = a is SphereCollider ? Vector3.zero : a.extents, eb = b.extents;
            return new Vector3(ea.x + eb.x - Math.Abs(d.x), ea.y + eb.y - Math.Abs(d.y), ea.z + eb.z - Math.Abs(d.z));
        }

        // A body is pushed out of a collider that has no Rigidbody, along the shortest axis, and loses that speed.
        static void PushOut(Collider a, Collider b) {
            Rigidbody body = a.GetComponent<Rigidbody>();
            if (body == null || b.GetComponent<Rigidbody>() != null || a.isTrigger || b.isTrigger || a.destroyed
                || a.gameObject.destroyed || !Overlap(a, b)) {
                return;
            }
            Vector3 gap = Gap(a, b), d = a.transform.position - b.transform.position, v = body.velocity;
            Vector3 move = gap.x <= gap.y && gap.x <= gap.z ? new Vector3(Math.Sign(d.x) * gap.x, 0, 0)
                : gap.y <= gap.z ? new Vector3(0, Math.Sign(d.y) * gap.y, 0) : new Vector3(0, 0, Math.Sign(d.z) * gap.z);
            body.transform.position += move;
            body.velocity = new Vector3(move.x != 0 ? 0 : v.x, move.y != 0 ? 0 : v.y, move.z != 0 ? 0 : v.z);
        }
    }
}
