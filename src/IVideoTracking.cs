/// <summary>
/// The video events a provider reports for tracking, each tagged with the provider.
/// </summary>
public interface IVideoTracking
{
    event AdActionDoubleString GetVideoRequestEvent;
    event AdActionString VideoCachedSuccessfulEvent;
    event AdActionString VideoCachedFailEvent;
    event AdActionString VideoClickEvent;
    event AdActionString VideoDisplayEvent;
}
