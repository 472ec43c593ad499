/// <summary>
/// Builds bundle file names from a skeleton data name by removing "_SkeletonData", adding a prefix
/// and ".qqby".
/// </summary>
public class SpineNameTool
{
    public static string SpineBundleNameConstruct(string NameStr)
    {
        return "commonspine_" + NameStr.Replace("_SkeletonData", "") + ".qqby";
    }

    public static string SpineEntranceBundleNameConstruct(string NameStr)
    {
        return "spine_" + NameStr.Replace("_SkeletonData", "") + ".qqby";
    }
}
