// Stand-in for the Spine runtime's Spine.Skeleton, SkeletonData and Skin (the plug-in is not available here).
using System.Collections.Generic;

namespace Spine
{
    /// <summary>There is no art: a skin has nothing to change and poses are nothing to reset.</summary>
    public class Skeleton
    {
        internal Skeleton(SkeletonData data)
        {
            Data = data;
        }

        public SkeletonData Data { get; }

        public void SetSkin(string skinName)
        {
            SetSkin(Data.FindSkin(skinName));
        }

        public void SetSkin(Skin newSkin)
        {
        }

        public void SetSlotsToSetupPose()
        {
        }
    }

    /// <summary>
    /// The skeleton's data. Without the art the skin list is unknown, so any skin name is taken to exist
    /// (the art holds one skin per language and gift); the same name gives the same Skin.
    /// </summary>
    public class SkeletonData
    {
        readonly Dictionary<string, Skin> skins = new Dictionary<string, Skin>();

        public Skin FindSkin(string skinName)
        {
            if (skinName == null)
            {
                return null;
            }
            if (!skins.TryGetValue(skinName, out Skin skin))
            {
                skin = new Skin(skinName);
                skins[skinName] = skin;
            }
            return skin;
        }
    }

    /// <summary>A named skin (no art to compose, so AddSkin keeps nothing).</summary>
    public class Skin
    {
        public Skin(string name)
        {
        }

        public void AddSkin(Skin skin)
        {
        }
    }
}
