// Stand-ins for the engine components that the scripts use. Nothing is drawn, played or
// simulated: each keeps the state that the scripts set and read.
using System.Collections.Generic;

namespace UnityEngine
{
    public class LensFlare : Behaviour
    {
        public float brightness;
        public float fadeSpeed;
    }

    public class Camera : Behaviour
    {
        public delegate void CameraCallback(Camera cam);

        /// <summary>Called after any camera renders.</summary>
        public static CameraCallback onPostRender;

        /// <summary>There is nothing to draw here; listeners are told the camera rendered.</summary>
        public void Render()
        {
            if (onPostRender != null)
            {
                onPostRender(this);
            }
        }
    }

    public class Renderer : Component
    {
        public bool isPartOfStaticBatch { get; internal set; }
    }

    public class MeshRenderer : Renderer
    {
    }

    public static class StaticBatchingUtility
    {
        /// <summary>Marks every renderer under root as part of a static batch.</summary>
        public static void Combine(GameObject staticBatchRoot)
        {
            foreach (Renderer renderer in staticBatchRoot.transform.GetComponentsInChildren<Renderer>())
            {
                renderer.isPartOfStaticBatch = true;
            }
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public float minDistance = 1f;
        public float maxDistance = 500f;
        public float spatialBlend;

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

    public class Collider : Component
    {
    }

    /// <summary>What the host's physics reports with OnCollisionEnter.</summary>
    public class Collision
    {
    }

    public class Rigidbody : Component
    {
        /// <summary>Set by the host's physics.</summary>
        public Vector3 velocity { get; set; }
    }

    public static class LayerMask
    {
        private static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
        };

        /// <summary>
        /// A name not yet known takes the next free user layer from 8, as the project's layer
        /// settings would give it one.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            int layer;
            if (!layers.TryGetValue(layerName, out layer))
            {
                layer = 8 + layers.Count - 5;
                layers[layerName] = layer;
            }
            return layer;
        }
    }
}
