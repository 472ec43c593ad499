/*
 * Load lifecycle states, ordered Waiting, Loading, Finish with values 0 to 2.
 */
namespace RaldeNix.ResKit
{

    public enum ResState
    {
        Waiting,
        Loading,
        Finish
    }

}
