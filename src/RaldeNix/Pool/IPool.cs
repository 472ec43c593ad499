/*
 * Pool contract: Allocate hands out a T, and Recycle takes one back and reports success.
 */
namespace RaldeNix.Pool
{
    public interface IPool<T>
    {
        T Allocate();

        bool Recycle(T obj);
    }

}
