namespace RaldeNix
{
    /// <summary>
    /// 工程级开关。
    /// </summary>
    public static class ProjectData
    {
        /// <summary>
        /// AB 模拟模式：编辑器里不打包，资源直接从工程读（AssetDatabase）。
        /// 这里没有编辑器，资源都从 StreamingAssets 的包里读，所以关闭。
        /// </summary>
        public static readonly bool Is_ABSimulationMode = false;
    }
}
