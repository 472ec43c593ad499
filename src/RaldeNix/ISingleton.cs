/*
 * Contract for singleton types, giving them an initialization callback hook.
 */
namespace RaldeNix
{
    public interface ISingleton
    {
        void OnSingletonInit();
    }

}
