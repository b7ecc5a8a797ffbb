// Stand-in for Unity's runtime services: scene loading, Application, PlayerPrefs (kept in a file under
// Application.persistentDataPath), Resources (no assets ship: art comes back blank, prefabs null),
// Debug, Input (headless: nothing pressed), Screen, Camera, and Physics.Raycast against BoxColliders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        static string active = "";
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() => new Scene { name = active };

        /// <summary>Destroys the scene's objects (not DontDestroyOnLoad ones) and records the name;
        /// the scene's own content is Unity data and is not built here.</summary>
        public static void LoadScene(string sceneName)
        {
            // The objects go at once, inside the call, and sceneLoaded fires before LoadScene
            // returns. Unity finishes a LoadScene in the next frame.
            foreach (GameObject g in GameObject.all.ToArray())
                if (!g.destroyed && g.transform.parent == null && !g.keepOnLoad) Engine.DestroyNow(g);
            active = sceneName;
            sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
        }
    }
}

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsEditor, WindowsPlayer, LinuxPlayer, Android }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        static string dataPath = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")
            ?? Path.Combine(Path.GetTempPath(), "game-save");
        /// <summary>A real folder; a run or a test may point it elsewhere (the stand-in's setter).</summary>
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            set { dataPath = value; PlayerPrefs.Reload(); }
        }
        /// <summary>
        /// The value is fixed, so every run reports LinuxPlayer, whereas Unity reports the platform
        /// it actually runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate;
        public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");

        internal static void Reload() => values = null;
        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) values[line.Substring(0, tab)] = Uri.UnescapeDataString(line.Substring(tab + 1));
                    }
                return values;
            }
        }
        /// <summary>
        /// Values are stored as text with no type, so a key written by SetString as "5" reads back
        /// here as 5. Unity returns the default for a key stored with another type.
        /// </summary>
        public static int GetInt(string key, int defaultValue) =>
            Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
        public static string GetString(string key, string defaultValue) =>
            Values.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value.ToString();
        public static void SetString(string key, string value) => Values[key] = value ?? "";
        public static void Save() =>
            File.WriteAllLines(FilePath, Values.Select(kv => kv.Key + "\t" + Uri.EscapeDataString(kv.Value)));
    }

    public static class Resources
    {
        /// <summary>The project's Resources folder: empty here, since no assets ship.</summary>
        public static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path, Type type)
        {
            if (assets.TryGetValue(path, out Object o)) return o;
            // Unity returns null for any path it cannot find. Here only a GameObject does; other
            // types come back as a fresh blank object named after the path.
            if (type == typeof(GameObject)) return null;
            var blank = (Object)Activator.CreateInstance(type);
            blank.name = path;
            return blank;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public enum KeyCode { A, D, S, V, W, F1, F2, F3, F4, F5, Alpha1, Alpha2, Alpha3 }

    public static class Input
    {
        public static int touchCount => 0;
        public static bool GetKey(KeyCode key) => false;
        public static bool GetKeyUp(KeyCode key) => false;
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1920 by 1080, unlike Unity, which gives the current window's size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public class Camera : Behaviour
    {
        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main =>
            GameObject.all.Where(g => !g.destroyed && g.activeInHierarchy && g.tag == "MainCamera")
                .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
        /// <summary>
        /// Both methods return the point unchanged, so screen and world coordinates coincide here;
        /// Unity maps the point through the camera.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 p) => p;
        public Vector3 ScreenToWorldPoint(Vector3 p) => p;
    }

    public class Collider : Behaviour { }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, float maxDistance, int layerMask) => Raycast(ray, out _, maxDistance, layerMask);

        /// <summary>Nearest hit of the ray on an enabled BoxCollider of an active object on the mask's layers.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            bool found = false;
            foreach (GameObject g in GameObject.all)
            {
                if (g.destroyed || !g.activeInHierarchy || (layerMask & (1 << g.layer)) == 0) continue;
                foreach (BoxCollider box in g.GetComponents<BoxCollider>())
                {
                    if (!box.enabled || !HitBox(box, ray, out float dist, out Vector3 normal) || dist > maxDistance) continue;
                    if (found && dist >= hitInfo.distance) continue;
                    found = true;
                    hitInfo = new RaycastHit { distance = dist, point = ray.origin + ray.direction * dist, normal = normal, transform = g.transform };
                }
            }
            return found;
        }

        static bool HitBox(BoxCollider box, Ray ray, out float dist, out Vector3 normal)
        {
            Transform t = box.transform;
            Quaternion inv = Quaternion.Inverse(t.rotation);
            Vector3 s = t.lossyScale;
            Vector3 half = Vector3.Scale(box.size, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z))) * 0.5f;
            Vector3 o = inv * (ray.origin - t.TransformPoint(box.center));
            Vector3 d = inv * ray.direction;
            float[] oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z }, hh = { half.x, half.y, half.z };
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = -1;
            float sign = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dd[i]) < 1e-8f)
                {
                    if (Math.Abs(oo[i]) > hh[i]) { dist = 0; normal = Vector3.zero; return false; }
                    continue;
                }
                float t1 = (-hh[i] - oo[i]) / dd[i], t2 = (hh[i] - oo[i]) / dd[i];
                float enterSign = t1 < t2 ? -1 : 1;
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > tmin) { tmin = t1; axis = i; sign = enterSign; }
                tmax = Math.Min(tmax, t2);
            }
            dist = tmin;
            normal = Vector3.zero;
            // A ray starting inside the box does not hit it, as in Unity.
            if (tmin > tmax || tmin < 0 || axis < 0) return false;
            Vector3 n = axis == 0 ? new Vector3(sign, 0, 0) : axis == 1 ? new Vector3(0, sign, 0) : new Vector3(0, 0, sign);
            normal = t.rotation * n;
            return true;
        }
    }
}
