/*
 * Plays whole runs after Scenes.StartRun has opened the title and landed the character, driving
 * them with Player.Run commands such as touch, hold, frames and click. Each test then checks the
 * objects the engine holds: the power bar and the jump, landing and the score label, groups
 * recycled ahead, pushes off a group's side, the backgrounds and snow, music changes by distance,
 * the fall to the game over screen, and the best score kept in a prefs file.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GooglePlayGames.OurUtils;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests
{
    [Fact]
    public void ATouchChargesThePowerBarAndReleasingJumps()
    {
        GameObject perso = Scenes.StartRun();
        RectTransform content = Scenes.Find<Image>("Content").rectTransform;
        Text howto = Scenes.Find<Text>("HowTo");
        Image background = GameObject.Find("Canvas").transform.GetChild(0).GetComponent<Image>();
        // The bar starts empty; after a touch its height must lie between 1 and 249, and it is
        // back to 0 five frames after the release.
        Assert.Equal(0.0f, content.sizeDelta.y);

        Player.Run("touch 10");
        Assert.InRange(content.sizeDelta.y, 1.0f, 249.0f);
        // Colliders are picked by index in the order GetComponents returns them, which in the stub
        // is the order they were added, so reordering the prefab's colliders breaks these checks.
        Assert.True(perso.GetComponents<BoxCollider2D>()[1].enabled);

        Vector3 before = perso.transform.position;
        Player.Run("frames 5");
        Assert.True(perso.transform.position.y > before.y + 0.3f);
        Assert.True(perso.transform.position.x > before.x);
        Assert.Equal(0.0f, content.sizeDelta.y);
        Assert.Equal(0.8f, howto.color.a, 3);
        Assert.True(background.color.a < 0.9f);
    }

    [Fact]
    public void TheCharacterLandsOnTheNextGroupAndTheScoreShowsTheDistance()
    {
        GameObject perso = Scenes.StartRun();
        Player.Run("hold 22");
        Player.Run("frames 100");
        // Index 1 is taken as the next group, so this check depends on the order in which
        // Engine.Live yields the groups' colliders.
        Bounds next = Scenes.Grounds()[1].GetComponent<BoxCollider2D>().bounds;
        Assert.InRange(perso.transform.position.x, next.min.x, next.max.x);
        Assert.True(perso.transform.position.y > next.max.y);
        Assert.True(perso.GetComponents<BoxCollider2D>()[0].enabled);
        // The label is compared exactly, so any change to force, gravity or timing that moves the
        // landing changes 6.94.
        Assert.Equal("Score: 6.94", Scenes.Find<Text>("ScoreLabel").text);

        // A second hold enables the collider at index 1 again, so charging also works after a
        // landing.
        Player.Run("hold 10");
        Assert.True(perso.GetComponents<BoxCollider2D>()[1].enabled);
    }

    [Fact]
    public void AGroupLeavingOnTheLeftComesBackAheadWithItsOwnSprite()
    {
        GameObject perso = Scenes.StartRun();
        List<GameObject> grounds = Scenes.Grounds();
        var counts = new List<int>();
        // Thirty moves cycle through the five groups six times: at k = 0 grounds[0] moves and
        // grounds[4] is the last; at k = 1 grounds[1] moves and must end beyond the just-moved
        // grounds[0].
        for (int k = 0; k < 30; k++)
        {
            GameObject moved = grounds[k % 5], last = grounds[(k + 4) % 5];
            float lastX = last.transform.position.x;
            // The character is set 8 units right of the group and held still, so that over two
            // frames the group is the one left behind while the character barely drops.
            perso.transform.position = new Vector3(moved.transform.position.x + 8, 5);
            perso.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            Player.Run("frames 2");

            Assert.True(moved.transform.position.x > lastX);
            Assert.InRange(moved.transform.position.y, -3.05f, 0.95f);
            int count = moved.transform.childCount;
            // Every group starts with 4 children, and at least one of the 30 recycled groups must
            // come back with fewer.
            Assert.InRange(count, 2, 4);
            counts.Add(count);
            var sprites = Enumerable.Range(0, count).Select(i => moved.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite).Distinct().ToList();
            Assert.Single(sprites);
            Assert.NotEqual(last.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite, sprites[0]);
        }
        Assert.Contains(counts, c => c < 4);
    }

    [Fact]
    public void HittingTheSideOfAGroupPushesBackWithoutLanding()
    {
        GameObject perso = Scenes.StartRun();
        Rigidbody2D body = perso.GetComponent<Rigidbody2D>();
        Bounds next = Scenes.Grounds()[1].GetComponent<BoxCollider2D>().bounds;
        // Starting 1 unit left of the group's box and 0.2 above its middle puts the character
        // against the side rather than on the top.
        perso.transform.position = new Vector3(next.min.x - 1.0f, next.center.y + 0.2f);
        Player.Run("frames 2");
        Assert.True(perso.GetComponents<BoxCollider2D>()[3].enabled);

        body.velocity = new Vector2(15, 0);
        Player.Run("frames 5");
        // The stub's push only zeroes the velocity into the surface, so a negative x velocity
        // shows the game itself sent the character back.
        Assert.True(body.velocity.x < 0);
        Assert.True(perso.transform.position.x < next.min.x - 0.3f);
        Assert.True(perso.GetComponents<BoxCollider2D>()[3].enabled);
    }

    [Fact]
    public void TheBackgroundsFollowTheJumpsAndLeapfrogAndTheSnowStartsOnTheFirst()
    {
        GameObject perso = Scenes.StartRun();
        // The two copies are taken in the order Engine.Live yields them.
        List<Transform> copies = Engine.Live<SpriteRenderer>().Where(r => r.gameObject.name == "Background(Clone)").Select(r => r.transform).ToList();
        ParticleSystem snow = Scenes.Find<ParticleSystem>("Snow");
        Assert.False(snow.isPlaying);

        // The character reaches the first copy.
        float x = perso.transform.position.x;
        // The character ends up between the copies, 6 units past the first and 8 short of the
        // second.
        copies[0].position = new Vector3(x - 6, -1);
        copies[1].position = new Vector3(x + 8, -1);
        Player.Run("frames 2");
        Assert.True(snow.isPlaying);
        Player.Run("hold 17");
        Player.Run("frames 2");
        Assert.True(copies[0].GetComponent<Rigidbody2D>().velocity.x > 0);

        // Once the second copy is passed, the first one jumps ahead of it.
        copies[1].position = new Vector3(perso.transform.position.x - 1, -1);
        Player.Run("frames 1");
        // Being more than 20 units ahead after a single frame shows a jump rather than a slide.
        Assert.True(copies[0].position.x > copies[1].position.x + 20);
    }

    [Fact]
    public void TheMusicChangesAt50And150Metres()
    {
        PersoScript perso = Scenes.StartRun().GetComponent<PersoScript>();
        SoundScript begin = Scenes.Find<SoundScript>("BeginSound"), middle = Scenes.Find<SoundScript>("MiddleSound"), main = Scenes.Find<SoundScript>("MainSound");
        // Setting meter directly skips running the distance; at 50 frames a second, 400 frames
        // give the music 8 seconds to change over.
        perso.meter = 50.0f;
        Player.Run("frames 1");
        Assert.True(begin.isPlaying());
        Player.Run("frames 400");
        Assert.False(begin.isPlaying());
        Assert.True(middle.isPlaying());

        // The switch to the main music has to complete within 60 frames, about 1.2 seconds.
        perso.meter = 150.0f;
        Player.Run("frames 60");
        Assert.True(main.isPlaying());
        Assert.False(middle.isPlaying());
    }

    [Fact]
    public void AFallFadesTheMusicThenEndsOnTheGameOverScreen()
    {
        Scenes.StartRun();
        // Debug logging goes to the captured console, where the Play Games calls made at game over
        // show up.
        var output = new StringWriter();
        TextWriter console = System.Console.Out;
        System.Console.SetOut(output);
        Logger.DebugLogEnabled = true;
        // This short hold makes the character fall; the frame counts bound when the music fade
        // ends and when the main scene loads.
        Player.Run("hold 5");
        Player.Run("frames 100");
        Assert.True(Scenes.Find<SoundScript>("BeginSound").isPlaying());
        Player.Run("frames 130");
        Assert.False(Scenes.Find<SoundScript>("BeginSound").isPlaying());
        Assert.True(Scenes.Find<SoundScript>("Froissement").isPlaying());
        Player.Run("frames 60");
        Logger.DebugLogEnabled = false;
        System.Console.SetOut(console);

        // OpenTitle cleared the prefs, so this first score is also the best one.
        float last = PlayerPrefs.GetFloat("last");
        Assert.InRange(last, 1.0f, 10.0f);
        Assert.Equal(last, PlayerPrefs.GetFloat("hscore"));
        Assert.Equal("main", Engine.scene);
        Assert.Equal("Game Over!", Scenes.Find<Text>("Title").text);
        // The screen shows the score rounded to two decimals, so 3.456 becomes 3.46, while the
        // leaderboard gets it cut to a whole number, 3.
        string score = (Mathf.Round(last * 100.0f) / 100.0f).ToString();
        Assert.Equal("Score: " + score + "m\nBest: " + score + "m", Scenes.Find<Text>("Pause").text);
        Assert.True(Scenes.Find<SoundScript>("Orage").isPlaying());
        Assert.Contains("SubmitScore YOUR_LEADERBOARD_ID " + (long)last, output.ToString());
        Assert.Contains("IncrementAchievement YOUR_ACHIEVEMENT_ID_SHORT_RUN 1", output.ToString());
    }

    [Fact]
    public void TheBestScoreIsKeptForTheNextRunAndAfterARestart()
    {
        string file = Path.GetTempFileName();
        Scenes.StartRun();
        // The prefs are tied to the temp file after the run starts, and the best score is set to
        // 30, above the 1 to 10 this fall scores.
        PlayerPrefs.Open(file);
        PlayerPrefs.SetFloat("hscore", 30.0f);
        Player.Run("hold 5");
        Player.Run("frames 300");

        // The player started again reads its file.
        PlayerPrefs.Open(file);
        Assert.InRange(PlayerPrefs.GetFloat("last"), 1.0f, 10.0f);
        // The next run's label still shows 30, so a lower score leaves the best one unchanged.
        Player.Run("click Canvas");
        Assert.Equal("High Score: 30", Scenes.Find<Text>("HighScoreLabel").text);
        PlayerPrefs.Open(null);
        File.Delete(file);
    }
}
