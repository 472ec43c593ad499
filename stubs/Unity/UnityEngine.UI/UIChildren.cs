// Stand-in-only helper: finds or makes the child objects a UI prefab would carry (engine-internal Find does not create them).
namespace UnityEngine.UI
{
    internal static class UIChildren
    {
        /// <summary>The child at path ("A/B") under parent, made (active, empty) where missing.</summary>
        public static Transform FindOrCreate(Transform parent, string path)
        {
            Transform cur = parent;
            foreach (var part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = cur.Find(part);
                if (next == null)
                {
                    var go = new GameObject(part);
                    go.transform.SetParent(cur, false);
                    next = go.transform;
                }
                cur = next;
            }
            return cur;
        }
    }
}
