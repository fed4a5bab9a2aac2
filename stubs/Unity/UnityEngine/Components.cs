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
    }

    public class Camera : Behaviour
    {
    }

    /// <summary>A curve with no keys: the line value = time.</summary>
    [System.Serializable]
    public class AnimationCurve
    {
        public float Evaluate(float time)
        {
            return time;
        }
    }

    public class Renderer : Component
    {
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Animator : Behaviour
    {
    }
}
