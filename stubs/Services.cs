// Stand-in for Unity: the parts with no device behind them. Nothing is drawn or heard and there is
// no network: cameras, sprites, UI, audio and particles only keep their state, and every web
// request fails at once with a network error.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        Android
    }

    public static class Application
    {
        static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game");

        /// Set by the host; the folder is made when it is asked for.
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            set { dataPath = value; }
        }

        /// <summary>
        /// Always LinuxPlayer here, while Unity reports the platform the game actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static int targetFrameRate { get; set; }

        public static void OpenURL(string url)
        {
            Console.WriteLine("Open URL: " + url);
        }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// The machine name here, not the per-device identifier that Unity generates.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
    }

    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string filename)
        {
            Console.WriteLine("Screenshot (not written): " + filename);
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj)
        {
            // System.Text.Json also writes public properties, which Unity's JsonUtility skips, and
            // leaves out private [SerializeField] fields, which Unity writes.
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }
    }

    public class AsyncOperation : YieldInstruction
    {
    }

    /// No request is ever sent, so the fields go nowhere.
    public class WWWForm
    {
        public void AddField(string fieldName, string value)
        {
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get
            {
                // A camera tagged MainCamera is returned even when disabled, while Unity's
                // Camera.main only returns an enabled one.
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    if (go.GetComponent<Camera>() != null)
                    {
                        return go.GetComponent<Camera>();
                    }
                }
                return null;
            }
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isEmitting { get; private set; }

        public void Play()
        {
            isEmitting = true;
        }

        public void Stop()
        {
            isEmitting = false;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            // Any name is stored and true returned, while Unity returns false and changes nothing
            // when the mixer has no exposed parameter of that name.
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return values.TryGetValue(name, out value);
        }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; } = "";
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    public class UnityWebRequest
    {
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Post(string uri, WWWForm form)
        {
            return new UnityWebRequest();
        }

        /// There is no network here: the request ends at once with a network error.
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            isNetworkError = true;
            return new UnityWebRequestAsyncOperation();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
        public float fillAmount = 1;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}

namespace UnityStandardAssets.ImageEffects
{
    public class NoiseAndGrain : UnityEngine.MonoBehaviour
    {
    }

    public class BloomOptimized : UnityEngine.MonoBehaviour
    {
    }
}
