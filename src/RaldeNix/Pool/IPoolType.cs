/*
 * Internal contract, visible only within its assembly, exposing a Recycle2Cache step.
 */
namespace RaldeNix.Pool
{
    internal interface IPoolType
    {
        void Recycle2Cache();
    }

}
