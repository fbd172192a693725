using UnityEngine;

/**
 * This class will be in charge of playing background musics for the game
 **/
public class MainSoundScript : SoundScript {

    public int baseLevel;   //The scene id on which the background musics are playable
    public int baseMenuType;    //The menu type with which the background musics are playable

    private void OnLevelWasLoaded(int level)
    {
        NewStart();
        // This runs on every scene load. Music continues, without restarting, only when both level
        // and menu type match; otherwise it stops.
        if (level == baseLevel && ApplicationModel.menu_type == baseMenuType)
        {
            if (!source.isPlaying)
            {
                source.Play();
            }
        }
        else
        {
            source.Stop();
        }
    }
}
