/*
 * Stand-in for Unity's built-in components and assets that the scripts use: Animator (with
 * animation events), ParticleSystem, Renderer, SpriteRenderer, Sprite, Rigidbody, the 2D colliders
 * and Physics2D's overlap queries, Gizmos, AudioClip and AudioSource (the speaker: what it plays
 * it writes to the log by the clip's name).
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    [Serializable]
    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    // Plays one clip, which Play starts again: its time advances by deltaTime times speed, and when
    // it passes an event's time the event's message goes to the object's behaviours.
    public class Animator : Behaviour
    {
        [SerializeField] private List<AnimationEvent> m_Events = new List<AnimationEvent>();
        private float m_Time;

        public float speed { get; set; } = 1.0f;

        public void Play(string stateName)
        {
            m_Time = 0;
        }

        // For the host: an event of the clip, as the animation's author sets it.
        public void AddEvent(float time, string functionName)
        {
            AnimationEvent e = new AnimationEvent();
            e.time = time;
            e.functionName = functionName;
            m_Events.Add(e);
        }

        internal void Advance(float deltaTime)
        {
            float previous = m_Time;
            m_Time += deltaTime * speed;
            foreach (AnimationEvent e in m_Events)
            {
                if (previous < e.time && e.time <= m_Time)
                {
                    gameObject.SendMessage(e.functionName);
                }
            }
        }
    }

    public class ParticleSystem : Component
    {
        [SerializeField] private float m_Duration = 1.0f;
        private float m_Time;

        public float duration
        {
            get { return m_Duration; }
            set { m_Duration = value; }
        }

        public bool IsAlive()
        {
            return m_Time < m_Duration;
        }

        internal void Advance(float deltaTime)
        {
            m_Time += deltaTime;
        }
    }

    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private string m_SortingLayerName = "Default";
        [SerializeField] private int m_SortingOrder;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public string sortingLayerName
        {
            get { return m_SortingLayerName; }
            set { m_SortingLayerName = value; }
        }

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Color m_Color = Color.white;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }

    public class Rigidbody : Component
    {
        [SerializeField] private bool m_FreezeRotation;

        public bool freezeRotation
        {
            get { return m_FreezeRotation; }
            set { m_FreezeRotation = value; }
        }
    }

    public class Collider2D : Behaviour
    {
        [SerializeField] private Vector2 m_Offset;

        public Vector2 offset
        {
            get { return m_Offset; }
            set { m_Offset = value; }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        [SerializeField] private float m_Radius = 0.5f;

        public float radius
        {
            get { return m_Radius; }
            set { m_Radius = value; }
        }
    }

    // Overlap queries over the active, enabled circle colliders whose layer is in the mask.
    public static class Physics2D
    {
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            return Overlap(point, point, radius, layerMask);
        }

        public static Collider2D OverlapArea(Vector2 pointA, Vector2 pointB, int layerMask)
        {
            Vector2 min = new Vector2(Math.Min(pointA.x, pointB.x), Math.Min(pointA.y, pointB.y));
            Vector2 max = new Vector2(Math.Max(pointA.x, pointB.x), Math.Max(pointA.y, pointB.y));
            return Overlap(min, max, 0, layerMask);
        }

        // The first collider that comes nearer than its radius plus margin to the box min..max.
        private static Collider2D Overlap(Vector2 min, Vector2 max, float margin, int layerMask)
        {
            foreach (CircleCollider2D collider in Object.FindObjectsOfType<CircleCollider2D>())
            {
                if (!collider.enabled || (layerMask & (1 << collider.gameObject.layer)) == 0)
                {
                    continue;
                }
                Vector2 center = (Vector2)collider.transform.position + collider.offset;
                float dx = center.x - Mathf.Clamp(center.x, min.x, max.x);
                float dy = center.y - Mathf.Clamp(center.y, min.y, max.y);
                float reach = collider.radius + margin;
                if (dx * dx + dy * dy < reach * reach)
                {
                    return collider;
                }
            }
            return null;
        }
    }

    // Gizmos are drawn only in the editor's scene view, which the player has not.
    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        private bool m_Playing;

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public bool isPlaying
        {
            get { return m_Playing; }
        }

        public void Play()
        {
            m_Playing = true;
            EngineHost.Log("[sound] play " + m_Clip.name);
        }

        public void Stop()
        {
            if (m_Playing)
            {
                EngineHost.Log("[sound] stop " + m_Clip.name);
            }
            m_Playing = false;
        }

        public void Pause()
        {
            m_Playing = false;
            EngineHost.Log("[sound] pause " + m_Clip.name);
        }

        public void UnPause()
        {
            m_Playing = true;
            EngineHost.Log("[sound] unpause " + m_Clip.name);
        }

        public void PlayOneShot(AudioClip clip)
        {
            EngineHost.Log("[sound] " + clip.name);
        }
    }
}
