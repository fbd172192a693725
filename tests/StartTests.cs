/*
 * Checks the title scene and the start of a run after Scenes.OpenTitle resets everything. It
 * covers the title panel, the sign-in attempt and the heart's bobbing, and the groups, labels and
 * music of a new run. It also covers the how-to text for each platform and language, and the Quit
 * and Back buttons with the game over screen reached through ApplicationModel.menu_type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    [Fact]
    public void TheTitleShowsItsPanelTriesSignInAndBobsTheHeart()
    {
        Scenes.OpenTitle();
        Assert.NotNull(GameObject.Find("GameOver"));
        Assert.Null(GameObject.Find("Pause"));
        Assert.False(Scenes.Find<ParticleSystem>("Rain").isPlaying);
        Assert.Equal(0.0f, Scenes.Find<WindZone>("RainWind").windMain);
        // OpenTitle set Social.Active to null, so a PlayGamesPlatform here was put in place by the
        // title; the first-test flag is spent and no connection was made.
        Assert.IsType<PlayGamesPlatform>(Social.Active);
        Assert.False(ApplicationModel.first_gpg_test);
        Assert.False(ApplicationModel.gpg_connected);

        RectTransform heart = Scenes.Find<Image>("Heart").rectTransform;
        var ys = new List<float>();
        for (int i = 0; i < 60; i++)
        {
            Player.Run("frames 1");
            ys.Add(heart.localPosition.y);
        }
        // Over 60 frames the heart's y runs from about 78.10 (0.6445 * 537 - 268) to 88.84 (0.6645
        // * 537 - 268), and its lowest point comes before its highest.
        Assert.Equal(0.6445f * 537 - 268, ys.Min(), 3);
        Assert.Equal(0.6645f * 537 - 268, ys.Max(), 3);
        Assert.True(ys.IndexOf(ys.Min()) < ys.IndexOf(ys.Max()));
    }

    [Fact]
    public void ClickingTheTitleStartsARunWithItsGroupsLabelsAndMusic()
    {
        Scenes.OpenTitle();
        // 12.346 must show as 12.35, rounded to two decimals.
        PlayerPrefs.SetFloat("hscore", 12.346f);
        Player.Run("click Canvas");

        Assert.Equal("game", Engine.scene);
        List<GameObject> grounds = Scenes.Grounds();
        Assert.Equal(5, grounds.Count);
        Assert.All(grounds, g => Assert.Equal(4, g.transform.childCount));
        Vector3 perso = GameObject.Find("Perso(Clone)").transform.position;
        Bounds first = grounds[0].GetComponent<BoxCollider2D>().bounds;
        Assert.InRange(perso.x, first.min.x, first.max.x);
        Assert.True(perso.y > first.max.y);
        Assert.Equal("High Score: 12.35", Scenes.Find<Text>("HighScoreLabel").text);
        Assert.True(Scenes.Find<AudioSource>("BeginSound").isPlaying);
    }

    [Fact]
    public void TheHowToShowsTheFirstTimeOnlyForTheLanguageAndInput()
    {
        // Each case reopens the title, which resets the platform and language to Linux and
        // English, so they are set after OpenTitle and before the click.
        foreach (var (platform, language, text) in new[] {
            (RuntimePlatform.LinuxPlayer, SystemLanguage.English, "To play, press and relax SPACE"),
            (RuntimePlatform.LinuxPlayer, SystemLanguage.French, "Pour jouer, maintenez ESPACE"),
            (RuntimePlatform.Android, SystemLanguage.English, "To play, touch the screen"),
            (RuntimePlatform.Android, SystemLanguage.French, "Pour jouer, appuyer sur l'écran") })
        {
            Scenes.OpenTitle();
            Application.platform = platform;
            Application.systemLanguage = language;
            Player.Run("click Canvas");
            Assert.StartsWith(text, Scenes.Find<Text>("HowTo").text);
            Assert.True(Scenes.Find<Text>("HowTo").color.a > 0);
        }
        // Loading the game again without OpenTitle keeps the prefs, so this second time the how-to
        // stays hidden.
        Engine.Load("game");
        Assert.Equal(0.0f, Scenes.Find<Text>("HowTo").color.a);
    }

    [Fact]
    public void QuitEndsTheTitleAndBackLeavesTheGameOverScreen()
    {
        Scenes.OpenTitle();
        bool quit = false;
        Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        Player.Run("click Quit");
        // The handler is taken off the static event at once, so the event keeps nothing from this
        // test.
        Application.quitting -= onQuit;
        Assert.True(quit);

        ApplicationModel.menu_type = 1;
        PlayerPrefs.SetFloat("last", 12.5f);
        PlayerPrefs.SetFloat("hscore", 30.0f);
        Engine.Load("main");
        Player.Run("frames 1");
        Assert.Equal("Game Over!", Scenes.Find<Text>("Title").text);
        // 12.5 and 30 print without trailing zeros.
        Assert.Equal("Score: 12.5m\nBest: 30m", Scenes.Find<Text>("Pause").text);
        Assert.Null(GameObject.Find("GameOver"));
        Player.Run("click Back");
        Assert.Equal(0, ApplicationModel.menu_type);
        Assert.NotNull(GameObject.Find("GameOver"));

        ApplicationModel.menu_type = 1;
        Engine.Load("main");
        // A click on the game over screen starts a run and sets menu_type back to 0.
        Player.Run("click Canvas");
        Assert.Equal("game", Engine.scene);
        Assert.Equal(0, ApplicationModel.menu_type);
    }
}
