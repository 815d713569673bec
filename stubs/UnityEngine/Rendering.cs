/*
 * Stand-in for Unity's rendering, animation, particle, audio, camera and physics components. Nothing
 * is drawn or played: each keeps the values that scripts set and read.
 */
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        /// <summary>
        /// Any name yields a shader in this stub, cached and created on first request, so Find
        /// never gives null; Unity returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name)
        {
            if (!s_Shaders.ContainsKey(name))
            {
                s_Shaders[name] = new Shader { name = name };
            }
            return s_Shaders[name];
        }
    }

    public class Material : Object
    {
        public Material(Shader shader)
        {
            name = shader == null ? string.Empty : shader.name;
        }
    }

    public class Renderer : Component
    {
        public Material material { get; set; }
        public int sortingOrder { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class TrailRenderer : Renderer
    {
    }

    public class Animator : Behaviour
    {
        public float speed { get; set; } = 1f;
        public string lastTrigger { get; private set; }
        public string playing { get; private set; }

        public void SetTrigger(string name)
        {
            lastTrigger = name;
        }

        public void Play(string stateName)
        {
            playing = stateName;
        }
    }

    public class AnimationState
    {
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public float length { get; set; }
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();

        public bool isPlaying { get; private set; }
        public string clip { get; private set; }

        /// <summary>
        /// Any name yields a state here, created on first access, whereas Unity returns null for an
        /// animation that has no clip of that name.
        /// </summary>
        public AnimationState this[string name]
        {
            get
            {
                if (!m_States.ContainsKey(name))
                {
                    m_States[name] = new AnimationState();
                }
                return m_States[name];
            }
        }

        /// <summary>
        /// Play always succeeds in this stub, while Unity returns false when there is no clip to
        /// play.
        /// </summary>
        public bool Play()
        {
            isPlaying = true;
            return true;
        }

        public bool Play(string animation)
        {
            clip = animation;
            return Play();
        }
    }

    public class AnimationCurve
    {
    }

    public class ParticleSystem : Component
    {
        Color m_ColorMin = Color.white;
        Color m_ColorMax = Color.white;

        public bool isPlaying { get; private set; }

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public struct MinMaxGradient
        {
            public Color colorMin { get; set; }
            public Color colorMax { get; set; }
        }

        public struct MainModule
        {
            readonly ParticleSystem m_System;

            internal MainModule(ParticleSystem system)
            {
                m_System = system;
            }

            public MinMaxGradient startColor
            {
                get { return new MinMaxGradient { colorMin = m_System.m_ColorMin, colorMax = m_System.m_ColorMax }; }
                set
                {
                    m_System.m_ColorMin = value.colorMin;
                    m_System.m_ColorMax = value.colorMax;
                }
            }
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        // The first live camera, as Unity's main camera.
        public static Camera main
        {
            // The MainCamera tag is not checked in this stub, while Unity's Camera.main looks only
            // at enabled cameras with that tag.
            get
            {
                foreach (GameObject go in Engine.s_Objects)
                {
                    Camera camera = go.GetComponent<Camera>();
                    if (camera != null && camera.isActiveAndEnabled)
                    {
                        return camera;
                    }
                }
                return null;
            }
        }
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay,
        ScreenSpaceCamera,
        WorldSpace,
    }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public int sortingLayerID { get; set; }
    }

    public class BoxCollider2D : Behaviour
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);
    }
}
