// Stand-in for the Umeng analytics SDK (not the real SDK): events are written with Debug.Log.
namespace Umeng
{
    public static class Analytics
    {
        public static void Event(string eventId)
        {
            UnityEngine.Debug.Log("Umeng event: " + eventId);
        }
    }
}
