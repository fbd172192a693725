using UnityEngine;
using Xunit;

// The engine stand-in is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SoundScriptTests
{
    private static SoundScript Sound(string name)
    {
        var o = new GameObject(name, typeof(AudioSource), typeof(SoundScript));
        o.GetComponent<AudioSource>().clip = new AudioClip(name, 2.0f);
        return o.GetComponent<SoundScript>();
    }

    private static void Frames(int n)
    {
        for (int i = 0; i < n; i++) Engine.Frame();
    }

    [Fact]
    public void FadesCrossFadesAndPlaysOnceOrToTheEndOfTheLoop()
    {
        Engine.Reset();
        SoundScript a = Sound("A"), b = Sound("B");
        AudioSource sa = a.GetComponent<AudioSource>(), sb = b.GetComponent<AudioSource>();
        Frames(1);

        a.Fade(FadeType.Out, 1.0f);
        Assert.False(a.isPlaying());
        a.Fade(FadeType.In, 1.0f);
        Assert.True(a.isPlaying());
        Assert.Equal(0.0f, sa.volume);
        Frames(25);
        Assert.Equal(0.5f, sa.volume, 3);

        // Asked every frame, as PersoScript does in a fall, the fade out still ends within its duration.
        a.PlayLoop();
        sa.volume = 1.0f;
        int frames = 0;
        for (; a.isPlaying() && frames < 100; frames++)
        {
            a.Fade(FadeType.Out, 1.0f);
            Engine.Frame();
        }
        Assert.InRange(frames, 49, 51);

        b.PlayLoop();
        a.Fade(FadeType.In, b, 1.0f);
        Frames(51);
        Assert.True(a.isPlaying());
        Assert.Equal(1.0f, sa.volume);
        Assert.False(b.isPlaying());

        sb.volume = 1.0f;
        b.PlayOnce();
        Frames(95);
        Assert.True(b.isPlaying());
        Frames(10);
        Assert.False(b.isPlaying());

        // a loops past its 2 s clip; StopLoop lets the current pass end.
        Frames(80);
        a.StopLoop();
        Frames(10);
        Assert.True(a.isPlaying());
        Frames(60);
        Assert.False(a.isPlaying());
    }
}
