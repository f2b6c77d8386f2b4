// Stand-in for the Unity engine's services (Time, Input, PlayerPrefs, Application, Debug, scenes,
// physics) and its art, sound and UI components, which are blank placeholders that only remember
// what was asked of them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime => Engine.Step * timeScale;
        public static float time { get; private set; }
        /// <summary>
        /// This grows by a fixed 0.02 per frame whatever timeScale is, unlike Unity, where it
        /// follows the real clock.
        /// </summary>
        public static float realtimeSinceStartup { get; private set; }

        internal static void Advance()
        {
            time += deltaTime;
            realtimeSinceStartup += Engine.Step;
        }

        internal static void Reset()
        {
            timeScale = 1f;
            time = realtimeSinceStartup = 0f;
        }
    }

    public static class Input
    {
        static bool held, down, up;

        internal static void Advance(bool now)
        {
            down = now && !held;
            up = !now && held;
            held = now;
        }

        internal static void Reset() => held = down = up = false;

        /// <summary>
        /// Only mouse button 0 and the name "Fire1" can ever read as pressed in this stub, and they
        /// mirror Engine.Held; any other button or name gives false instead of reading a device.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetButton(string name) => name == "Fire1" && held;
        public static bool GetButtonDown(string name) => name == "Fire1" && down;
        public static bool GetButtonUp(string name) => name == "Fire1" && up;
    }

    /// <summary>Kept in memory; where Path names a file, read from it and written on Save.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        static string path;

        public static string Path
        {
            get => path;
            set
            {
                path = value;
                if (path != null && File.Exists(path))
                    foreach (string[] pair in File.ReadAllLines(path).Select(l => l.Split('=')).Where(p => p.Length == 2))
                        values[pair[0]] = int.Parse(pair[1]);
            }
        }

        public static int GetInt(string key) => values.TryGetValue(key, out int v) ? v : 0;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void DeleteAll() => values.Clear();

        public static void Save()
        {
            if (path != null) File.WriteAllLines(path, values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>Set by the host.</summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform => collider?.transform;
    }

    public static class Physics
    {
        /// <summary>The nearest active box that the ray enters within maxDistance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            hitInfo.distance = float.MaxValue;
            foreach (BoxCollider box in Engine.Live.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<BoxCollider>()).Where(b => b != null))
            {
                Vector3 c = box.transform.position;
                float[] o = { ray.origin.x - c.x, ray.origin.y - c.y, ray.origin.z - c.z };
                float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
                float[] half = { box.size.x / 2, box.size.y / 2, box.size.z / 2 };
                float enter = float.MinValue, exit = float.MaxValue;
                int axis = 0;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    if (Math.Abs(d[i]) < 1e-8f) { miss = Math.Abs(o[i]) > half[i]; continue; }
                    float t1 = (-half[i] - o[i]) / d[i], t2 = (half[i] - o[i]) / d[i];
                    if (Math.Min(t1, t2) > enter) { enter = Math.Min(t1, t2); axis = i; }
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                // A ray that starts inside a box does not hit it.
                if (miss || enter > exit || enter < 0 || enter > maxDistance || enter >= hitInfo.distance) continue;
                float[] n = new float[3];
                n[axis] = d[axis] > 0 ? -1 : 1;
                hitInfo.distance = enter;
                hitInfo.point = ray.origin + ray.direction * enter;
                hitInfo.normal = new Vector3(n[0], n[1], n[2]);
                hitInfo.collider = box;
            }
            return hitInfo.collider != null;
        }
    }

    public enum ForceMode { VelocityChange }

    /// <summary>Moved each frame by Engine unless kinematic, with gravity when useGravity.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true, isKinematic;
        public void AddForce(Vector3 force, ForceMode mode) => velocity = velocity + force;
    }

    public class PhysicMaterial : Object
    {
        public float staticFriction = 0.6f;
    }

    public class Collider : Component
    {
        public PhysicMaterial material = new PhysicMaterial();
    }

    /// <summary>An axis-aligned box of size around its transform's position.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    public class Material : Object { }
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class AudioClip : Object { }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class MeshRenderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class Animation : Component
    {
        public List<string> Played = new List<string>();
        /// <summary>
        /// Play always records the name and returns true here, where Unity returns false when the
        /// component has no clip of that name.
        /// </summary>
        public bool Play(string animation) { Played.Add(animation); return true; }
    }

    public class AudioSource : Component
    {
        public List<AudioClip> Played = new List<AudioClip>();
        public void PlayOneShot(AudioClip clip) => Played.Add(clip);
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class RawImage : Component
    {
        public Texture texture;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public static bool operator ==(Scene a, Scene b) => a.buildIndex == b.buildIndex;
        public static bool operator !=(Scene a, Scene b) => !(a == b);
        public override bool Equals(object o) => o is Scene s && s == this;
        public override int GetHashCode() => buildIndex;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.activeScene };
        /// <summary>
        /// The index is ignored and the active scene is returned, unlike Unity, which gives the
        /// loaded scene at that index.
        /// </summary>
        public static Scene GetSceneAt(int index) => GetActiveScene();
        public static void LoadScene(int sceneBuildIndex) => Engine.LoadLater(sceneBuildIndex, null);

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            AsyncOperation operation = new AsyncOperation();
            Engine.LoadLater(sceneBuildIndex, operation);
            return operation;
        }
    }
}
