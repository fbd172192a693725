// Stands in for the Google Play Games plugin: the device's client and bridge, and the plugin's logger.
using System;
using GooglePlayGames.Android;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.Native
{
    /** The device's client: with no Play service on this machine it answers as DummyClient does */
    public class NativeClient : DummyClient
    {
        public NativeClient(PlayGamesClientConfiguration configuration, AndroidClient androidClient) { }
    }
}

namespace GooglePlayGames.Android
{
    /** The bridge to the device's Play service, nothing more */
    public class AndroidClient { }
}

namespace GooglePlayGames.OurUtils
{
    public static class Logger
    {
        public static bool DebugLogEnabled;

        public static void d(string message)
        {
            if (DebugLogEnabled) Console.WriteLine("[Play Games] " + message);
        }
    }
}
