/*
 * A two-state quality button setting: Off or On.
 */
namespace AndroidTools
{
    public enum ButtonQualityState
    {
        Off,
        On
    }
}
