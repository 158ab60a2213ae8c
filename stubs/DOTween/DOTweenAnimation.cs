// Stand-in for the DOTween plug-in: a tween set up on an object in the editor.
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// A tween set up in the editor. The stand-in plays no motion of its own: it records each
    /// restart so the callers' replays can be seen.
    /// </summary>
    public class DOTweenAnimation : MonoBehaviour
    {
        /// <summary>How many times the tween was restarted.</summary>
        public int restarts;

        /// <summary>Plays the tween again from its start.</summary>
        public void DORestart()
        {
            restarts++;
        }
    }
}
