/*
 * A first-run state with one value, FirstRun.
 */
namespace AndroidTools
{
    public enum FirstRunState
    {
        FirstRun
    }
}
