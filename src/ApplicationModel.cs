/**
 * This class will stock various values needed for the game, in memory and in time of use
 **/
public class ApplicationModel
{
    /// <summary>
    /// These fields are static, so they outlive scene loads. BeginScript sets menu_type to 0 just
    /// before loading the game scene.
    /// </summary>
    public static int menu_type;     //This will tell which type of menu the Game will load, for exemple "restart/go back"
    public static bool first_gpg_test = true;   //the first time we try to connect to GPG, it's slightly different from the following tries

    public static bool gpg_connected;   //Telling whether or not GPG is connected
}
