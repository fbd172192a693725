// The player: does Unity's part for the game and no more. It sets the screen, builds the scenes the
// scripts expect (no scene files are written: sprites are blank, clips silent), opens "main", then
// runs frames on the commands typed: frames N, hold N, touch N, click NAME.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Player
{
    public static void Main(string[] args)
    {
        PlayerPrefs.Open(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"));
        Application.systemLanguage = CultureInfo.CurrentCulture.TwoLetterISOLanguageName == "fr" ? SystemLanguage.French : SystemLanguage.English;
        Setup(args.Length > 0 ? int.Parse(args[0]) : Environment.TickCount);
        bool quit = false;
        Application.quitting += () => quit = true;
        Engine.Load("main");
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            Console.Write(Run(line) ? Show() : "commands: frames N, hold N, touch N, click NAME\n");
        }
    }

    /** The screen the scripts scale against, the scenes by build index, and the seed of Random */
    public static void Setup(int seed)
    {
        Screen.width = 859;
        Screen.height = 537;
        Engine.AddScene("main", BuildMain);
        Engine.AddScene("game", BuildGame);
        UnityEngine.Random.InitState(seed);
    }

    /** N frames with nothing held, with space held or with one touch held, or a click then a frame */
    public static bool Run(string command)
    {
        string[] words = command.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        GameObject clicked = words.Length == 2 && words[0] == "click" ? GameObject.Find(words[1]) : null;
        if (clicked != null)
        {
            Engine.Click(clicked);
            Engine.Frame();
            return true;
        }
        if (words.Length != 2 || !int.TryParse(words[1], out int frames) || !new[] { "frames", "hold", "touch" }.Contains(words[0])) return false;
        if (words[0] == "hold") Input.held.Add("space");
        if (words[0] == "touch") Input.touches = new[] { new Touch { phase = TouchPhase.Stationary } };
        for (int i = 0; i < frames; i++) Engine.Frame();
        Input.held.Clear();
        Input.touches = new Touch[0];
        return true;
    }

    /** The scene, the visible texts, what plays, and where the objects with a collider stand */
    public static string Show()
    {
        var s = new StringBuilder("scene " + Engine.scene + "\n");
        foreach (Text t in Engine.Live<Text>().Where(t => t.color.a > 0)) s.AppendLine(t.gameObject.name + ": " + t.text.Replace("\n", " / "));
        var playing = Engine.Live<AudioSource>().Where(a => a.isPlaying).Select(a => a.gameObject.name)
            .Concat(Engine.Live<ParticleSystem>().Where(p => p.isPlaying).Select(p => p.gameObject.name));
        s.AppendLine("playing: " + string.Join(", ", playing));
        foreach (GameObject o in Engine.Live<BoxCollider2D>().Select(c => c.gameObject).Distinct()) s.AppendLine(o.name + " " + (Vector2)o.transform.position);
        return s.ToString();
    }

    private static GameObject Make(string name, GameObject parent, params Type[] types)
    {
        var o = new GameObject(name, types);
        o.transform.parent = parent?.transform;
        return o;
    }

    private static GameObject UI(string name, GameObject parent, params Type[] types) => Make(name, parent, types.Append(typeof(RectTransform)).ToArray());

    /** Sets a private serialized field, as Unity does from the scene */
    private static void Serialize(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    private static Sprite[] Sprites(int count, float width, float height) => Enumerable.Range(0, count).Select(_ => new Sprite(width, height)).ToArray();

    private static GameObject Sound(string name, float length, bool loop, Type script)
    {
        GameObject o = Make(name, null, typeof(AudioSource), script);
        AudioSource source = o.GetComponent<AudioSource>();
        source.clip = new AudioClip(name, length);
        source.loop = loop;
        o.GetComponent<SoundScript>().duration = 2.0f;
        return o;
    }

    private static void BuildMain()
    {
        Make("Main Camera", null, typeof(Camera)).transform.position = new Vector3(0, 0, -10);
        Make("Rain", null, typeof(ParticleSystem)).GetComponent<ParticleSystem>().Play();
        Make("RainWind", null, typeof(WindZone)).GetComponent<WindZone>().windMain = 1.0f;
        Sound("Orage", 6.0f, true, typeof(SoundScript));

        GameObject canvas = UI("Canvas", null, typeof(Canvas), typeof(MenuScript), typeof(BeginScript));
        MenuScript menu = canvas.GetComponent<MenuScript>();
        menu.speed = 20.0f;
        Serialize(menu, "sprites", Sprites(6, 16, 10));
        UI("Background", canvas, typeof(Image)).GetComponent<Image>().rectTransform.sizeDelta = new Vector2(1600, 1000);
        UI("Title", canvas, typeof(Text));
        UI("Bird", canvas, typeof(Image));
        UI("Floor", canvas, typeof(Image));
        UI("Info", canvas, typeof(Image));
        UI("Heart", canvas, typeof(Image));
        GameObject pause = UI("Pause", canvas, typeof(Text));
        UI("Restart", pause, typeof(Image));
        UI("Back", pause, typeof(Image), typeof(QuitScript));
        UI("GPG", pause, typeof(Image));
        UI("Info", pause, typeof(Image));
        GameObject gameover = UI("GameOver", canvas);
        UI("Quit", gameover, typeof(Image), typeof(QuitScript));
        UI("QuitLabel", gameover, typeof(Text)).GetComponent<Text>().text = "Quit";
    }

    private static void BuildGame()
    {
        GameObject camera = Make("Main Camera", null, typeof(Camera), typeof(MainScript));
        camera.transform.position = new Vector3(0, 0, -10);
        Make("Snow", null, typeof(ParticleSystem));
        MainSoundScript begin = Sound("BeginSound", 8.0f, true, typeof(MainSoundScript)).GetComponent<MainSoundScript>();
        begin.baseLevel = 1;
        begin.baseMenuType = 0;
        Sound("MiddleSound", 8.0f, true, typeof(SoundScript));
        Sound("MainSound", 8.0f, true, typeof(SoundScript));
        Sound("Froissement", 1.0f, false, typeof(SoundScript));

        GameObject canvas = UI("Canvas", null, typeof(Canvas), typeof(CanvasGameScript));
        CanvasGameScript canvasScript = canvas.GetComponent<CanvasGameScript>();
        canvasScript.start_alpha = 0.9f;
        canvasScript.percent_alpha = 0.5f;
        canvasScript.max_alpha = 0.1f;
        UI("Background", canvas, typeof(Image)).GetComponent<Image>().rectTransform.sizeDelta = new Vector2(1600, 1000);
        UI("ScoreLabel", canvas, typeof(Text)).GetComponent<Text>().text = "Score: 0.00";
        UI("HighScoreLabel", canvas, typeof(Text));
        UI("HowTo", canvas, typeof(Text)).GetComponent<Text>().text =
            "To play, touch the screen and release to jump.\nThe power of the jump depends on the time you press.";
        GameObject power = UI("Power", canvas);
        foreach (string part in new[] { "Bar", "BorderBottom", "BorderLeft", "BorderRight", "BorderUp", "Content" }) UI(part, power, typeof(Image));

        // The prefabs: a ground group, a block, the background and the character.
        Sprite[] blocks = Sprites(3, 1, 1);
        GameObject ground = Make("Ground", null, typeof(BoxCollider2D), typeof(SpriteRenderer));
        ground.GetComponent<SpriteRenderer>().sprite = blocks[0];
        Serialize(Make("Block", ground, typeof(SpriteRenderer), typeof(BlockScript)).GetComponent<BlockScript>(), "sprites", blocks);
        GameObject block = Make("Block", null, typeof(SpriteRenderer), typeof(BlockScript));
        Serialize(block.GetComponent<BlockScript>(), "sprites", blocks);

        GameObject background = Make("Background", null, typeof(SpriteRenderer), typeof(Rigidbody2D));
        background.GetComponent<SpriteRenderer>().sprite = new Sprite(20, 10);
        background.GetComponent<Rigidbody2D>().gravityScale = 0.0f;
        background.GetComponent<Rigidbody2D>().mass = 2.0f;

        GameObject perso = Make("Perso", null, new[] { typeof(SpriteRenderer), typeof(Rigidbody2D) }
            .Concat(Enumerable.Repeat(typeof(BoxCollider2D), 8)).Concat(new[] { typeof(PersoScript), typeof(BackgroundScript) }).ToArray());
        perso.GetComponent<SpriteRenderer>().sprite = new Sprite(1, 1);
        Make("Skeleton", perso, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().sprite = new Sprite(1, 1);
        // The states on the ground (0, 1 and 4 to 7) reach 0.15 lower than those in the air (2 and 3).
        BoxCollider2D[] colliders = perso.GetComponents<BoxCollider2D>();
        for (int s = 0; s < 8; s++)
        {
            bool air = s == 2 || s == 3;
            colliders[s].size = new Vector2(0.6f, air ? 0.8f : 0.95f);
            colliders[s].offset = new Vector2(0, air ? 0 : -0.075f);
            colliders[s].enabled = s == 3;
        }
        PersoScript ps = perso.GetComponent<PersoScript>();
        Serialize(ps, "sprites", Sprites(8, 1, 1));
        Serialize(ps, "skeleton_sprites", Sprites(8, 1, 1));
        Serialize(ps, "colliders", colliders);
        ps.percent_alpha = 0.3f;
        ps.min_alpha = 0.1f;
        ps.jumpMin = 4.0f;
        ps.jumpMax = 11.0f;
        ps.stepPerS = 10.0f;
        ps.dir = new Vector2(30, 40);
        perso.GetComponent<BackgroundScript>().background = background;

        MainScript main = camera.GetComponent<MainScript>();
        main.g = ground;
        main.b = block;
        main.ps = ps;
        main.persoX = 0.25f;
        main.persoY = 0.6f;
        main.ymin = 0.2f;
        main.ymax = 0.6f;
        main.jumpRMin = 1.5f;
        main.jumpRMax = 0.9f;
        main.buffer = 5;
        foreach (GameObject prefab in new[] { ground, block, background, perso }) Engine.MakeAsset(prefab);
    }
}
