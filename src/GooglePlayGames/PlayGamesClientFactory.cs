/*
 * Picks the Play Games client for the current platform: a DummyClient inside the Unity editor, and
 * otherwise a NativeClient built from the given configuration and a new AndroidClient.
 */
using GooglePlayGames.BasicApi;
using GooglePlayGames.OurUtils;
using UnityEngine;
using GooglePlayGames.Native;
using GooglePlayGames.Android;
using Logger = GooglePlayGames.OurUtils.Logger;

namespace GooglePlayGames
{
    internal class PlayGamesClientFactory
    {
        internal static IPlayGamesClient GetPlatformPlayGamesClient(PlayGamesClientConfiguration config) 
        {
            // The editor check comes first, so editor runs never build the native client.
            if (Application.isEditor) {
                Logger.d("Creating IPlayGamesClient in editor, using DummyClient.");
                return new DummyClient();
            }
            Logger.d("Creating Android IPlayGamesClient Client");
            return new NativeClient(config, new AndroidClient());
        }
    }
}
