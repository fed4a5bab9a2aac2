// Stand-in for the Unity engine (built-in components the scripts touch): not the engine itself.
namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField]
        private float m_Alpha = 1f;

        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = Mathf.Clamp01(value); }
        }

        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public class Camera : Behaviour
    {
    }

    /// <summary>
    /// A curve through keys (time, value), linear between them; with no keys it is the line value = time.
    /// </summary>
    [System.Serializable]
    public class AnimationCurve
    {
        public Vector2[] keys = new Vector2[0];

        public float Evaluate(float time)
        {
            if (keys.Length == 0)
            {
                return time;
            }
            if (time <= keys[0].x)
            {
                return keys[0].y;
            }
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].x)
                {
                    return Mathf.Lerp(keys[i - 1].y, keys[i].y, (time - keys[i - 1].x) / (keys[i].x - keys[i - 1].x));
                }
            }
            return keys[keys.Length - 1].y;
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Animator : Behaviour
    {
    }
}
