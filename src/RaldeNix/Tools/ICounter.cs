/*
 * Reference-count contract: Retain and Release take an optional owner, and RefCount exposes the
 * count.
 */
namespace RaldeNix.Tools {
    
    public interface ICounter
    {
        int RefCount { get; }


        void Retain(object Owner = null);

        void Release(object Owner = null);

    }
}
