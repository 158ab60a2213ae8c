// Stand-in for the DOTween plug-in: moving and turning a transform over time.
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Tweens on a transform. Each one is run by a <see cref="TransformTweenRunner"/> added to the
    /// transform's object, advanced each frame by the frame loop with scaled time. A new tween of
    /// the same kind on the same transform takes over from the running one.
    /// </summary>
    public static class TransformTweens
    {
        /// <summary>Moves the transform to the world position over the duration in seconds.</summary>
        public static void DOMove(this Transform target, Vector3 endValue, float duration)
        {
            TransformTweenRunner runner = RunnerFor(target, TransformTweenRunner.Kind.Move);
            runner.Begin(endValue, duration);
        }

        /// <summary>Turns the transform to the world Euler angles over the duration in seconds.</summary>
        public static void DORotate(this Transform target, Vector3 endValue, float duration)
        {
            TransformTweenRunner runner = RunnerFor(target, TransformTweenRunner.Kind.Rotate);
            runner.Begin(endValue, duration);
        }

        private static TransformTweenRunner RunnerFor(Transform target, TransformTweenRunner.Kind kind)
        {
            foreach (TransformTweenRunner runner in target.gameObject.GetComponents<TransformTweenRunner>())
            {
                if (runner.kind == kind && !runner.finished)
                {
                    return runner;
                }
            }
            TransformTweenRunner added = target.gameObject.AddComponent<TransformTweenRunner>();
            added.kind = kind;
            return added;
        }
    }

    /// <summary>
    /// Runs one move or turn of its object's transform and removes itself when done.
    /// </summary>
    internal class TransformTweenRunner : MonoBehaviour
    {
        internal enum Kind
        {
            Move,
            Rotate
        }

        internal Kind kind;
        internal bool finished;

        private Vector3 startPosition;
        private Quaternion startRotation;
        private Vector3 endValue;
        private float duration;
        private float elapsed;

        /// <summary>Starts from where the transform is now.</summary>
        internal void Begin(Vector3 end, float seconds)
        {
            startPosition = transform.position;
            startRotation = transform.rotation;
            endValue = end;
            duration = seconds;
            elapsed = 0f;
            if (duration <= 0f)
            {
                Apply(1f);
                Finish();
            }
        }

        private void Update()
        {
            if (finished)
            {
                return;
            }
            elapsed += Time.deltaTime;
            float t = elapsed >= duration ? 1f : elapsed / duration;
            Apply(t);
            if (t >= 1f)
            {
                Finish();
            }
        }

        private void Apply(float t)
        {
            if (kind == Kind.Move)
            {
                transform.position = t >= 1f ? endValue : Vector3.Lerp(startPosition, endValue, t);
            }
            else
            {
                Quaternion end = Quaternion.Euler(endValue);
                transform.rotation = t >= 1f ? end : Quaternion.Slerp(startRotation, end, t);
            }
        }

        private void Finish()
        {
            finished = true;
            Destroy(this);
        }
    }
}
