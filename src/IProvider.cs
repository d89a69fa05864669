using UnityEngine;

/// <summary>
/// An ad provider: set up with its ids, and switched on or off by the ad system.
/// </summary>
public interface IProvider
{
    /// <summary>
    /// Raised just before the provider's ad takes over the screen, so the game can tell that the
    /// coming return from the background is not the player's.
    /// </summary>
    event AdAction FalseBackFromBackgroundEvent;

    bool IsProviderEnable { get; set; }

    void Initialize(Transform parent, string[] ids);
}
