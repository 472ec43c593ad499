/*
 * Contract for pooled objects: a recycle callback plus a recycled-state flag.
 */
namespace RaldeNix.Pool
{
    public interface IPoolable
    {
        void OnRecycled();
        bool IsRecycled { get; set; }

    }
}
