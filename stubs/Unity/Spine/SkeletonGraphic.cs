// Stand-in for spine-unity's Spine.Unity.SkeletonGraphic (the plug-in is not available here).
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    /// <summary>
    /// A UI skeleton. Keeps its skeleton (skin) and animation state; the state's timers run in Update
    /// (so only while the object is active and the component enabled), by Time.deltaTime.
    /// </summary>
    public class SkeletonGraphic : MaskableGraphic
    {
        public string initialSkinName;

        public string startingAnimation;

        Skeleton skeleton;
        Spine.AnimationState state;

        public Skeleton Skeleton
        {
            get
            {
                Initialize(false);
                return skeleton;
            }
        }

        public Spine.AnimationState AnimationState
        {
            get
            {
                Initialize(false);
                return state;
            }
        }

        /// <summary>
        /// Builds the skeleton and the animation state; with overwrite a new pair replaces the old one
        /// (handlers added to the old state are left behind with it). Sets the initial skin and the starting animation.
        /// </summary>
        public void Initialize(bool overwrite)
        {
            if (state != null && !overwrite)
            {
                return;
            }
            skeleton = new Skeleton(new SkeletonData());
            if (!string.IsNullOrEmpty(initialSkinName))
            {
                skeleton.SetSkin(initialSkinName);
            }
            state = new Spine.AnimationState();
            if (!string.IsNullOrEmpty(startingAnimation))
            {
                state.SetAnimation(0, startingAnimation, false);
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
