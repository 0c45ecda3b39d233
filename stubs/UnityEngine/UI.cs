// A stand-in for the Unity engine: the UI, events, TextMeshPro, the post-processing profile and
// the standard assets' 2D camera follow, as the scripts use them.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text = ""; }

    public class Image : Behaviour
    {
        public float fillAmount = 1;
        public Color color = Color.white;
    }

    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour { public string text = ""; }
}

namespace UnityEngine.PostProcessing
{
    [Serializable]
    public class PostProcessingModel { public bool enabled; }

    public class PostProcessingProfile : ScriptableObject
    {
        public PostProcessingModel grain, vignette, chromaticAberration, bloom;
    }

    public static class GraphicsUtils
    {
        public static void Destroy(Object obj) => Object.Destroy(obj);
    }
}

namespace UnityStandardAssets._2D
{
    using UnityEngine;

    public class Camera2DFollow : MonoBehaviour
    {
        public Transform target;

        void LateUpdate()
        {
            if (target == null) return;
            // Snaps to the target's x and y, unlike the standard asset, which eases after the
            // target with damping and look-ahead.
            transform.position = new Vector3(target.position.x, target.position.y, transform.position.z);
        }
    }
}
