// Stand-in for the Spine runtime's Spine.Skeleton, SkeletonData and Skin (the plug-in is not available here).
using System.Collections.Generic;

namespace Spine
{
    /// <summary>Keeps the skin that is set; there is no art, so poses are nothing to reset.</summary>
    public class Skeleton
    {
        internal Skeleton(SkeletonData data)
        {
            Data = data;
        }

        public SkeletonData Data { get; }

        internal Skin skin;

        public void SetSkin(string skinName)
        {
            SetSkin(Data.FindSkin(skinName));
        }

        public void SetSkin(Skin newSkin)
        {
            skin = newSkin;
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

    /// <summary>A named skin; AddSkin keeps the skins it was composed from.</summary>
    public class Skin
    {
        internal readonly List<Skin> added = new List<Skin>();

        public Skin(string name)
        {
            Name = name;
        }

        internal string Name { get; }

        public void AddSkin(Skin skin)
        {
            if (skin != null)
            {
                added.Add(skin);
            }
        }
    }
}
