// Stand-in for DragonBones' DragonBones.UnityArmatureComponent (the plug-in is not available here).
using UnityEngine;

namespace DragonBones
{
    /// <summary>
    /// A DragonBones armature in the scene. The game's files only import the namespace and call nothing in it,
    /// so the component carries no members.
    /// </summary>
    public class UnityArmatureComponent : MonoBehaviour
    {
    }
}
