// A plain stand-in for the Unity Ads service (UnityEngine.Advertisements): no ad network is reached;
// Show prints that an interstitial was shown.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static void Show() => System.Console.WriteLine("ad shown");
    }
}
