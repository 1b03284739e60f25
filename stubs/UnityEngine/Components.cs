// Stand-in for the Unity engine's built-in components and assets that the scripts use: Camera
// (orthographic), Collider, CharacterController, Animator, Light, Material, SkinnedMeshRenderer,
// Sprite and TextAsset. Nothing is rendered.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        /// <summary>
        /// The first active camera.
        /// </summary>
        public static Camera main
        {
            get
            {
                return Engine.objects.Where(go => go.activeInHierarchy).Select(go => go.GetComponent<Camera>())
                    .FirstOrDefault(c => c != null && c.enabled);
            }
        }

        /// <summary>
        /// Orthographic projection onto Screen.width x Screen.height pixels; z is the depth.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float pixelsPerUnit = Screen.height / 2f / orthographicSize;
            return new Vector3(Screen.width / 2f + local.x * pixelsPerUnit, Screen.height / 2f + local.y * pixelsPerUnit, local.z);
        }
    }

    public class Collider : Component
    {
        public bool isTrigger { get; set; }
    }

    public class CharacterController : Collider
    {
    }

    public class Animator : Behaviour
    {
        public void Play(string stateName)
        {
        }
    }

    public class Light : Behaviour
    {
        public float spotAngle { get; set; } = 30f;
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material(string name)
        {
            this.name = name;
        }

        public Material(Material source)
        {
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
        }

        public Color GetColor(string property)
        {
            return colors.TryGetValue(property, out Color color) ? color : default;
        }

        public void SetColor(string property, Color color)
        {
            colors[property] = color;
        }

        public void EnableKeyword(string keyword)
        {
        }
    }

    public class SkinnedMeshRenderer : Behaviour
    {
        private Material shared;
        private bool isInstance;

        /// <summary>
        /// The first read after a material is set gives this renderer its own copy of it.
        /// </summary>
        public Material material
        {
            get
            {
                if (shared != null && !isInstance)
                {
                    shared = new Material(shared);
                    isInstance = true;
                }
                return shared;
            }
            set
            {
                shared = value;
                isInstance = false;
            }
        }
    }

    public class Sprite : Object
    {
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }
}
