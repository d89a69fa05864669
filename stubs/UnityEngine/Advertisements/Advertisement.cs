// Stand-in for the Unity Ads package (UnityEngine.Advertisements). YouAppiBinding only imports the
// namespace, so it holds one empty class.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
    }
}
