/*
 * Checks that the Play Games client factory picks the native client outside the editor and the
 * dummy client inside it, and that a sign-out through PlayGamesPlatform.Instance reaches the dummy
 * client, as seen in the debug log.
 */
using System.IO;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.Native;
using GooglePlayGames.OurUtils;
using UnityEngine;
using Xunit;

public class PlayGamesTests
{
    [Fact]
    public void TheFactoryGivesTheEditorOrDeviceClientAndTheInstanceHandsCallsToIt()
    {
        Application.isEditor = false;
        Assert.IsType<NativeClient>(PlayGamesClientFactory.GetPlatformPlayGamesClient(PlayGamesClientConfiguration.DefaultConfiguration));
        Application.isEditor = true;
        Assert.IsType<DummyClient>(PlayGamesClientFactory.GetPlatformPlayGamesClient(PlayGamesClientConfiguration.DefaultConfiguration));

        var output = new StringWriter();
        TextWriter console = System.Console.Out;
        System.Console.SetOut(output);
        // The log is read from the console, so the console output is captured and then restored
        // around the call.
        Logger.DebugLogEnabled = true;
        PlayGamesPlatform.Instance.SignOut();
        Logger.DebugLogEnabled = false;
        System.Console.SetOut(console);
        Assert.Contains("DummyClient: SignOut", output.ToString());
    }
}
