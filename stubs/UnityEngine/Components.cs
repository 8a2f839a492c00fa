// Stand-in for Unity's camera, 3D raycast, rendering, audio, animation and JSON parts (UnityEngine). Nothing
// is drawn, played or animated: each keeps what was set so that it can be read.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go != null ? go.GetComponent<Camera>() : null;
            }
        }

        float UnitsPerPixel { get { return orthographicSize * 2 / Screen.height; } }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 at = transform.position;
            Vector3 origin = new Vector3(at.x + (pos.x - Screen.width / 2f) * UnitsPerPixel, at.y + (pos.y - Screen.height / 2f) * UnitsPerPixel, at.z);
            return new Ray(origin, new Vector3(0, 0, 1));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 at = transform.position;
            return new Vector3((position.x - at.x) / UnitsPerPixel + Screen.width / 2f, (position.y - at.y) / UnitsPerPixel + Screen.height / 2f, position.z - at.z);
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public class BoxCollider : Component
    {
        public Vector3 size = Vector3.one;
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest 3D box the ray enters.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float best = float.MaxValue;
            foreach (BoxCollider box in Host.Live<BoxCollider>())
            {
                Vector3 c = box.transform.position;
                Vector3 s = Vector3.Scale(box.size, box.transform.lossyScale);
                float near = float.MinValue;
                float far = float.MaxValue;
                for (int axis = 0; axis < 3; axis++)
                {
                    float o = axis == 0 ? ray.origin.x : axis == 1 ? ray.origin.y : ray.origin.z;
                    float d = axis == 0 ? ray.direction.x : axis == 1 ? ray.direction.y : ray.direction.z;
                    float mid = axis == 0 ? c.x : axis == 1 ? c.y : c.z;
                    float half = Mathf.Abs(axis == 0 ? s.x : axis == 1 ? s.y : s.z) / 2;
                    if (Mathf.Abs(d) < 1e-9f)
                    {
                        if (o < mid - half || o > mid + half)
                        {
                            near = float.MaxValue;
                        }
                        continue;
                    }
                    float t1 = (mid - half - o) / d;
                    float t2 = (mid + half - o) / d;
                    near = Mathf.Max(near, Mathf.Min(t1, t2));
                    far = Mathf.Min(far, Mathf.Max(t1, t2));
                }
                if (near <= far && far >= 0 && Mathf.Max(near, 0) < best)
                {
                    best = Mathf.Max(near, 0);
                    hitInfo.point = ray.origin + ray.direction * best;
                }
            }
            return best < float.MaxValue;
        }
    }

    public class Canvas : Behaviour
    {
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height)
        {
        }
    }

    /// <summary>
    /// Blank art.
    /// </summary>
    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite();
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    /// <summary>
    /// Silent clip.
    /// </summary>
    public class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }

    /// <summary>
    /// Keeps its parameters; a trigger reads as a bool set to true.
    /// </summary>
    public class Animator : Behaviour
    {
        [NonSerialized] Dictionary<string, float> values;

        Dictionary<string, float> Values { get { return values ?? (values = new Dictionary<string, float>()); } }

        public void SetBool(string name, bool value) { Values[name] = value ? 1 : 0; }
        public void SetFloat(string name, float value) { Values[name] = value; }
        public void SetTrigger(string name) { Values[name] = 1; }
        public bool GetBool(string name) { return GetFloat(name) != 0; }

        public float GetFloat(string name)
        {
            float value;
            return Values.TryGetValue(name, out value) ? value : 0;
        }
    }

    /// <summary>
    /// The public fields of [Serializable] classes, as JSON.
    /// </summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }
    }
}
