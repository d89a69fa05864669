/// <summary>
/// When a provider's videos can be shown: after_cache, once CacheVideo has loaded one.
/// </summary>
public enum PMVideoAvailability
{
    after_cache
}
