// Stand-in for Spine (spine-unity, not the real package): a skeleton that only records its animation name.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        /// <summary>The looping animation on track 0 (recorded only; nothing is drawn).</summary>
        public string AnimationName { get; set; }
    }
}
