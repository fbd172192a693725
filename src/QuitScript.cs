using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class QuitScript : MonoBehaviour, IPointerClickHandler {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void OnPointerClick(PointerEventData e) {
		if (ApplicationModel.menu_type == 0) {
			GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
			Application.Quit();
		} else {
			ApplicationModel.menu_type = 0;
			SceneManager.LoadScene("main");
		}
	}
}
