/// <summary>
/// A provider that asks the game to ignore touches while its ad is on the screen.
/// </summary>
public interface ITouchesDisablingPossible
{
    event AdAction TouchesEnableEvent;
    event AdAction TouchesDisableEvent;
}
