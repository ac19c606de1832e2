// Stand-in for Unity's engine: canvas UI, buttons, the event system, scene loading, TextMesh Pro
// text and audio sources. Nothing is drawn and no sound is made: each keeps its state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay }

    public enum TextAnchor { MiddleCenter }

    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, isPlaying;
        // Host side: every clip played, one-shots included, in order.
        public readonly List<AudioClip> played = new List<AudioClip>();

        public void Play()
        {
            isPlaying = true;
            played.Add(clip);
        }

        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip oneShot) { played.Add(oneShot); }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private UnityAction listeners;

        public void AddListener(UnityAction call) { listeners += call; }
        public void Invoke() { listeners?.Invoke(); }
    }
}

namespace UnityEngine.EventSystems
{
    [RequireComponent(typeof(RectTransform))]
    public class UIBehaviour : MonoBehaviour { }

    public class EventSystem : MonoBehaviour { }

    public class StandaloneInputModule : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    public class CanvasScaler : EventSystems.UIBehaviour { }

    public class GraphicRaycaster : EventSystems.UIBehaviour { }

    public class Graphic : EventSystems.UIBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic { }

    public class Text : Graphic
    {
        public string text;
        public int fontSize;
        public TextAnchor alignment;
        public Font font;
    }

    public class Button : EventSystems.UIBehaviour
    {
        public Events.UnityEvent onClick { get; } = new Events.UnityEvent();

        // Host side: a pointer click as the event system gives it; none reaches the button without
        // an input module in the scene and a GraphicRaycaster on its canvas.
        public bool Click()
        {
            if (!enabled || FindObjectOfType<EventSystems.StandaloneInputModule>() == null
                || GetComponentInParent<GraphicRaycaster>() == null)
                return false;
            onClick.Invoke();
            return true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Host side: the build's scene list, each scene made by its builder.
        public static readonly Dictionary<string, Action> buildScenes = new Dictionary<string, Action>();
        private static string pending;

        public static void LoadScene(string sceneName)
        {
            if (buildScenes.ContainsKey(sceneName))
                pending = sceneName;
            else
                Console.Error.WriteLine("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
        }

        // The load happens between frames: the old scene's objects go, the new one's are made.
        internal static void LoadPending()
        {
            if (pending == null)
                return;
            Engine.objects.Clear();
            Engine.routines.Clear();
            Action build = buildScenes[pending];
            pending = null;
            build();
        }
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text;
    }
}
