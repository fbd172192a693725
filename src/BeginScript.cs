using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

/**
 * This class will start the game when the begin canvas is clicked
 * 
 * need to be called on the canvas
 **/
public class BeginScript : MonoBehaviour, IPointerClickHandler
{
    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}


    public void OnPointerClick(PointerEventData e)
    {
        // This is set before loading so that scripts in the game scene, such as MainSoundScript,
        // read the new value.
        ApplicationModel.menu_type = 0;
        SceneManager.LoadScene("game");
    }
}
