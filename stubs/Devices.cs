/*
 * Stand-in for the Unity engine, not Unity's code: input, box physics and triggers, cameras,
 * lights, particles and sound as plain records, and the application's cursor, exit and log.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { A, D, E, F, Q, S, W, Escape, Tab, LeftShift, Period, Semicolon }

    public static class Input
    {
        // Set by the host each frame: the keys held and the mouse's movement.
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static float mouseX, mouseY;
        static HashSet<KeyCode> before = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        internal static void NextFrame()
        {
            down = new HashSet<KeyCode>(keys.Except(before));
            before = new HashSet<KeyCode>(keys);
        }

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool anyKeyDown => down.Count > 0;

        /// <summary>
        /// Horizontal and Vertical jump straight to -1, 0 or 1 from the held keys, whereas Unity's
        /// GetAxis eases keyboard axes towards these values over several frames.
        /// </summary>
        public static float GetAxis(string axisName) => axisName switch
        {
            "Horizontal" => Held(KeyCode.D) - Held(KeyCode.A),
            "Vertical" => Held(KeyCode.W) - Held(KeyCode.S),
            "Mouse X" => mouseX,
            "Mouse Y" => mouseY,
            _ => throw new ArgumentException("Input Axis " + axisName + " is not setup"),
        };

        static float Held(KeyCode key) => keys.Contains(key) ? 1 : 0;
    }

    // An axis-aligned box of the given size around its transform.
    public class Collider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);
        public bool isTrigger;
        internal readonly HashSet<Collider> touching = new HashSet<Collider>();
        internal bool Live => !destroyed && gameObject.activeInHierarchy;
        internal float Min(int axis) => Axis(transform.position, axis) - Axis(size, axis) / 2;
        internal float Max(int axis) => Axis(transform.position, axis) + Axis(size, axis) / 2;
        internal static float Axis(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;
    }

    public class Rigidbody : Component
    {
        public Vector3 position => transform.position;

        /// <summary>
        /// The transform moves at once, whereas Unity applies MovePosition during the next physics
        /// step.
        /// </summary>
        public void MovePosition(Vector3 position)
        {
            transform.position = position;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Transform transform;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Physics
    {
        static List<Collider> Colliders() => Engine.objects.SelectMany(g => g.components.OfType<Collider>()).Where(c => c.Live).ToList();

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            direction = direction / direction.magnitude;
            float best = maxDistance;
            bool found = false;
            foreach (Collider c in Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                // Starting near at 0 makes a box that contains the origin a hit at distance 0,
                // whereas Unity's raycasts do not detect colliders the ray starts inside.
                float near = 0, far = best;
                for (int axis = 0; axis < 3; axis++)
                {
                    float o = Collider.Axis(origin, axis), d = Collider.Axis(direction, axis);
                    if (d == 0)
                    {
                        if (o < c.Min(axis) || o > c.Max(axis)) { near = float.MaxValue; }
                        continue;
                    }
                    float a = (c.Min(axis) - o) / d, b = (c.Max(axis) - o) / d;
                    near = Math.Max(near, Math.Min(a, b));
                    far = Math.Min(far, Math.Max(a, b));
                }
                if (near > far || near >= best) { continue; }
                best = near;
                found = true;
                hitInfo = new RaycastHit { point = origin + direction * near, transform = c.transform };
            }
            return found;
        }

        // After FixedUpdate: triggers that start or stop overlapping a body's collider tell their behaviours.
        internal static void CheckTriggers()
        {
            List<Collider> all = Colliders();
            List<Collider> bodies = all.Where(c => c.GetComponent<Rigidbody>() != null).ToList();
            foreach (Collider trigger in all.Where(c => c.isTrigger))
            {
                foreach (Collider body in bodies.Union(trigger.touching).ToList())
                {
                    bool now = body != trigger && body.Live && trigger.Live && Overlap(trigger, body);
                    if (now == trigger.touching.Contains(body)) { continue; }
                    if (now) { trigger.touching.Add(body); } else { trigger.touching.Remove(body); }
                    foreach (MonoBehaviour m in trigger.gameObject.components.OfType<MonoBehaviour>().ToList())
                    {
                        // Only the trigger's behaviours get the message, whereas Unity also sends
                        // OnTriggerEnter and OnTriggerExit to the other collider's scripts.
                        Engine.Send(m, now ? "OnTriggerEnter" : "OnTriggerExit", body);
                    }
                }
            }
        }

        static bool Overlap(Collider a, Collider b) =>
            Enumerable.Range(0, 3).All(axis => a.Min(axis) < b.Max(axis) && b.Min(axis) < a.Max(axis));
    }

    public class Camera : Component
    {
        public Color backgroundColor;

        public static Camera main => Engine.objects
            .Where(g => g.activeInHierarchy && g.tag == "MainCamera")
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public class Light : Component
    {
        public float range, intensity = 1;
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission = true;
    }

    public class Material : Object
    {
    }

    // A blank placeholder: a name and a length in seconds.
    public class AudioClip : Object
    {
        public float length;
    }

    // Sound on unscaled time: a clip stops at its length unless it loops.
    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        bool playing;
        float started;
        internal readonly List<(AudioClip clip, float end)> shots = new List<(AudioClip, float)>();

        public bool isPlaying => playing && (loop || Engine.realtime - started < clip.length);

        public void Play()
        {
            playing = clip != null;
            started = Engine.realtime;
        }

        public void Pause()
        {
            playing = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            shots.Add((clip, Engine.realtime + clip.length));
        }

        // What this source sounds now: its clip and the one-shots not yet over.
        internal IEnumerable<AudioClip> Sounding() =>
            (isPlaying ? new[] { clip } : new AudioClip[0]).Concat(shots.Where(s => s.end > Engine.realtime).Select(s => s.clip));
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public static class RenderSettings
    {
        public static Color ambientLight;
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Application
    {
        public static void Quit()
        {
            Engine.quit = true;
        }

        /// <summary>
        /// Only prints the address, whereas Unity opens it in the browser.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("open " + url);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }
}
