// Stand-in for Unity's 2D physics and particles: a plain step with no collision response. Bodies
// take gravity, forces and constraints and move by their velocity; overlapping colliders send the
// trigger and collision messages; particles that reach a collider are removed and reported.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [System.Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezeRotation = 4
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f;
        public float gravityScale = 1f;
        /// <summary>
        /// Only the two position flags are read; FreezeRotation, like freezeRotation below, changes
        /// nothing, since this body has no angular motion and turns only through MoveRotation.
        /// </summary>
        public RigidbodyConstraints2D constraints;
        public bool simulated = true;
        public bool freezeRotation;
        Vector2 force;
        float? targetRotation;

        public float rotation => transform.eulerAngles.z;

        public void AddForce(Vector2 f)
        {
            force += f;
        }

        /// <summary>
        /// Turns the body to this angle at the next physics step.
        /// </summary>
        public void MoveRotation(float angle)
        {
            targetRotation = angle;
        }

        internal void Step(float dt)
        {
            velocity += (Physics2D.gravity * gravityScale + force / mass) * dt;
            force = Vector2.zero;
            if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0)
            {
                velocity.x = 0;
            }
            if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0)
            {
                velocity.y = 0;
            }
            transform.position += (Vector3)(velocity * dt);
            if (targetRotation.HasValue)
            {
                transform.rotation = Quaternion.Euler(0, 0, targetRotation.Value);
                targetRotation = null;
            }
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D body = t.GetComponent<Rigidbody2D>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        internal bool Simulated => attachedRigidbody is Rigidbody2D body && body.simulated;

        internal Vector2 Center => transform.position;

        internal virtual Vector2 HalfSize => Vector2.zero;

        internal virtual float Radius => 0f;

        /// <summary>
        /// Boxes are taken upright; with no circle involved, touching edges do not count.
        /// </summary>
        internal bool Overlaps(Vector2 center, float radius, Vector2 half)
        {
            Vector2 d = center - Center;
            Vector2 h = HalfSize + half;
            float r = Radius + radius;
            if (r == 0f)
            {
                return Mathf.Abs(d.x) < h.x && Mathf.Abs(d.y) < h.y;
            }
            Vector2 nearest = new Vector2(Mathf.Clamp(d.x, -h.x, h.x), Mathf.Clamp(d.y, -h.y, h.y));
            return (d - nearest).sqrMagnitude < r * r;
        }

        internal bool Overlaps(Collider2D other) => Overlaps(other.Center, other.Radius, other.HalfSize);

        internal bool Live => !destroyed && enabled && gameObject.inPlay;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override Vector2 HalfSize
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Vector2(Mathf.Abs(size.x * s.x) / 2, Mathf.Abs(size.y * s.y) / 2);
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override float Radius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * System.Math.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
            }
        }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform => collider.transform;
    }

    public static class Physics2D
    {
        /// <summary>
        /// Fixed here, while in Unity this same default can be set.
        /// </summary>
        public static Vector2 gravity => new Vector2(0, -9.81f);

        internal static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> LiveColliders()
        {
            return Engine.objects.Where(go => go.inPlay)
                .SelectMany(go => go.GetComponents<Collider2D>()).Where(c => c.enabled).ToList();
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            return LiveColliders().Where(c => c.Overlaps(point, radius, Vector2.zero)).ToArray();
        }

        internal static void Step(float dt)
        {
            foreach (GameObject go in Engine.objects.ToArray())
            {
                Rigidbody2D body = go.GetComponent<Rigidbody2D>();
                if (body != null && body.simulated && go.inPlay)
                {
                    body.Step(dt);
                }
            }
            List<Collider2D> colliders = LiveColliders();
            foreach ((Collider2D a, Collider2D b) in contacts.ToList())
            {
                if (!a.Live || !b.Live || !(a.Simulated || b.Simulated))
                {
                    contacts.Remove((a, b));
                }
                else if (!a.Overlaps(b))
                {
                    contacts.Remove((a, b));
                    // Trigger pairs that part send nothing, while Unity sends OnTriggerExit2D; no
                    // stay messages are sent for any pair either.
                    if (!a.isTrigger && !b.isTrigger)
                    {
                        a.gameObject.SendMessage("OnCollisionExit2D", new Collision2D { collider = b });
                        b.gameObject.SendMessage("OnCollisionExit2D", new Collision2D { collider = a });
                    }
                }
            }
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i];
                    Collider2D b = colliders[j];
                    if ((a.Simulated || b.Simulated) && a.attachedRigidbody != b.attachedRigidbody && a.Live && b.Live
                        && !contacts.Contains((a, b)) && a.Overlaps(b))
                    {
                        contacts.Add((a, b));
                        if (a.isTrigger || b.isTrigger)
                        {
                            a.gameObject.SendMessage("OnTriggerEnter2D", b);
                            b.gameObject.SendMessage("OnTriggerEnter2D", a);
                        }
                        else
                        {
                            a.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = b });
                            b.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = a });
                        }
                    }
                }
            }
            foreach (GameObject go in Engine.objects.ToArray())
            {
                ParticleSystem system = go.GetComponent<ParticleSystem>();
                if (system != null && go.inPlay)
                {
                    system.Collide(colliders);
                }
            }
        }
    }

    /// <summary>
    /// Play emits burstCount particles within burstRadius of the system's position; they stay
    /// where they are put until they reach a collider.
    /// </summary>
    public class ParticleSystem : Component
    {
        public int burstCount = 30;
        public float burstRadius = 1f;
        readonly List<Particle> particles = new List<Particle>();

        public struct Particle
        {
            public Vector3 position;
        }

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            for (int i = 0; i < burstCount; i++)
            {
                Vector3 offset = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f)).normalized * Random.Range(0f, burstRadius);
                particles.Add(new Particle { position = transform.position + offset });
            }
        }

        public int GetParticles(Particle[] buffer)
        {
            int n = System.Math.Min(buffer.Length, particles.Count);
            particles.CopyTo(0, buffer, 0, n);
            return n;
        }

        public void SetParticles(Particle[] buffer, int size)
        {
            particles.Clear();
            particles.AddRange(buffer.Take(size));
        }

        internal void Collide(List<Collider2D> colliders)
        {
            foreach (Particle p in particles.ToArray())
            {
                Collider2D hit = colliders.FirstOrDefault(c => c.Live && c.Overlaps(p.position, 0f, Vector2.zero));
                if (hit != null)
                {
                    particles.Remove(p);
                    // Only the system's object gets a message, one for each particle; Unity can
                    // also send OnParticleCollision to the object that was hit.
                    gameObject.SendMessage("OnParticleCollision", hit.gameObject);
                }
            }
            isPlaying = isPlaying && particles.Count > 0;
        }
    }
}
