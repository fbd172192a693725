using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/** Opens the player's scenes afresh: a clean engine, prefs, input and application model */
static class Scenes
{
    public static void OpenTitle()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        Input.held.Clear();
        Application.platform = RuntimePlatform.LinuxPlayer;
        Application.systemLanguage = SystemLanguage.English;
        ApplicationModel.menu_type = 0;
        ApplicationModel.first_gpg_test = true;
        ApplicationModel.gpg_connected = false;
        Social.Active = null;
        Player.Setup(1);
        Engine.Load("main");
        Player.Run("frames 1");
    }

    /** The title, a click that starts a run, and one second in which the character lands on the first group */
    public static GameObject StartRun()
    {
        OpenTitle();
        Player.Run("click Canvas");
        Player.Run("frames 50");
        return GameObject.Find("Perso(Clone)");
    }

    public static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    public static List<GameObject> Grounds() =>
        Engine.Live<BoxCollider2D>().Select(c => c.gameObject).Where(o => o.name == "Ground(Clone)").ToList();
}
