/*
 * Generic factory contract that produces instances of T through Create.
 */
namespace RaldeNix.Pool
{
    public interface IObjectFactory<T>
    {
        T Create();
    }

}
