// Stand-in for spine-unity's Spine.Unity.SkeletonAnimation (the plug-in is not available here).
using UnityEngine;

namespace Spine.Unity
{
    /// <summary>A skeleton in the scene. Keeps its animation state, whose timers run in Update by Time.deltaTime.</summary>
    public class SkeletonAnimation : MonoBehaviour
    {
        Spine.AnimationState state;

        public Spine.AnimationState AnimationState
        {
            get
            {
                if (state == null)
                {
                    state = new Spine.AnimationState();
                }
                return state;
            }
        }

        void Update()
        {
            if (state != null)
            {
                state.Update(Time.deltaTime);
            }
        }
    }
}
