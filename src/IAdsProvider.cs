/// <summary>
/// A provider of full-screen ads and "more games" pages.
/// </summary>
public interface IAdsProvider
{
    event AdAction AdFailEvent;
    event AdAction EndOfAdEvent;
    event AdAction EndOfMoreGamesEvent;

    bool IsAdShowed { get; }

    bool ShowAd(string variant);

    bool ShowMoreGames(string variant);
}
