/*
 * Base for managers that each own one ResLoader from construction until OnDisposable recycles it;
 * Flt_LoadProgress reads that loader, so it throws once disposed.
 */
using RaldeNix.ResKit;
public class BaseManager
{
    protected ResLoader resLoader { get; private set; }
    public float Flt_LoadProgress { get => resLoader.Progress; }
    public BaseManager()
    {
        resLoader = ResLoader.Allocate();
    }
    public virtual void OnInit()
    {

    }
    public virtual void OnDisposable()
    {
        if (resLoader != null)
        {
            resLoader.Recycle2Cache();
            resLoader = null;
        }
    }

    public virtual void Restore()
    {

    }
}
