// Stand-in for Unity's render components: Renderer, SpriteRenderer, LineRenderer, Camera, Canvas and the
// 2D colliders. Nothing is drawn; they hold the values the code sets, and Camera maps points as Unity does.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material[] shared = new Material[0];
        private bool instanced;

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }

        public Material sharedMaterial
        {
            get { return shared.Length > 0 ? shared[0] : null; }
            set
            {
                shared = new Material[] { value };
                instanced = false;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])shared.Clone(); }
            set
            {
                shared = value == null ? new Material[0] : (Material[])value.Clone();
                instanced = false;
            }
        }

        // The first read makes this renderer's own copies of its shared materials, as Unity does.
        public Material material
        {
            get
            {
                if (shared.Length == 0)
                {
                    shared = new Material[] { new Material(Shader.Find("Sprites/Default")) };
                    instanced = true;
                }
                MakeInstances();
                return shared[0];
            }
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            get
            {
                MakeInstances();
                return (Material[])shared.Clone();
            }
            set { sharedMaterials = value; }
        }

        private void MakeInstances()
        {
            if (instanced)
            {
                return;
            }
            Material[] own = new Material[shared.Length];
            for (int i = 0; i < shared.Length; i++)
            {
                if (shared[i] != null)
                {
                    own[i] = new Material(shared[i]);
                    own[i].name = shared[i].name + " (Instance)";
                }
            }
            shared = own;
            instanced = true;
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class LineRenderer : Renderer
    {
    }

    public sealed class Canvas : Behaviour
    {
        /// <summary>
        /// The body is empty because there are no canvas layouts to recalculate, whereas Unity
        /// brings every canvas up to date.
        /// </summary>
        public static void ForceUpdateCanvases()
        {
        }
    }

    // Screen points are pixels from the bottom-left; the camera looks along its forward axis.
    public sealed class Camera : Behaviour
    {
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public RenderTexture targetTexture { get; set; }

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                {
                    if (c.isActiveAndEnabled && c.CompareTag("MainCamera"))
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

        /// <summary>
        /// The body is empty and nothing is drawn, so targetTexture keeps whatever it held, unlike
        /// Unity, which renders the camera's view into it.
        /// </summary>
        public void Render()
        {
        }

        // World units per pixel at a distance in front of the camera.
        private float UnitsPerPixel(float distance)
        {
            float halfHeight = orthographic ? orthographicSize : distance * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return 2f * halfHeight / pixelHeight;
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float k = UnitsPerPixel(position.z);
            Vector3 local = new Vector3((position.x - pixelWidth * 0.5f) * k, (position.y - pixelHeight * 0.5f) * k, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float k = UnitsPerPixel(local.z);
            if (k == 0f)
            {
                return new Vector3(pixelWidth * 0.5f, pixelHeight * 0.5f, local.z);
            }
            return new Vector3(local.x / k + pixelWidth * 0.5f, local.y / k + pixelHeight * 0.5f, local.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);
        }
    }

    /// <summary>
    /// It carries no shape and takes part in no physics, unlike Unity's colliders.
    /// </summary>
    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
    }
}
