/// <summary>
/// Where a banner is asked to appear on the screen.
/// </summary>
public enum BannerPosition
{
    Top,
    Bottom
}
