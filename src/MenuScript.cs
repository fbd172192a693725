/*
 * Lays out a menu canvas from the screen's pixel size and picks one of two screens from
 * ApplicationModel.menu_type: 0 gives the title screen with a bobbing heart and a quit panel, and
 * any other value gives the game-over screen with last and best scores read from PlayerPrefs.
 * Awake does all sizing and placement. Start signs in to Play Games once per run on the title
 * path, or reports the last score on menu_type 1. Update animates the heart only when menu_type is
 * 0. LoadHighScore raises the stored "hscore" when the leaderboard holds a higher value.
 */
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames.BasicApi;
using GooglePlayGames;

public class MenuScript : MonoBehaviour {

	/// <summary>
	/// Indexed by position: 0 and 1 are floor sprites, 2 the game-over info icon, 3 the bird, 4 the
	/// background, 5 the heart, so the game-over path needs at least six entries.
	/// </summary>
	[SerializeField] private Sprite[] sprites;

	Image heart;
	/// <summary>
	/// Both bounds are pixels measured up from the canvas bottom; Update subtracts Screen.height/2
	/// to get local positions, e.g. height 1000 gives pos_max 664.5 and a local y of 164.5.
	/// </summary>
	private float pos_max;
	private float pos_min;
	/// <summary>
	/// Pixels per second the heart moves in Update.
	/// </summary>
	public float speed;
	/// <summary>
	/// True while the heart moves up.
	/// </summary>
	private bool dir;

	// Use this for initialization
	void Awake () {
		// The canvas centre is the origin, so these fractions times the screen size give edge
		// coordinates, e.g. -0.5 * height is the bottom edge.
		float canvas_bottom = -0.5f;
		float canvas_left = -0.5f;
		float canvas_top = 0.5f;

		ParticleSystem rain = GameObject.Find("Rain").GetComponent<ParticleSystem>();
		WindZone rain_wind = GameObject.Find("RainWind").GetComponent<WindZone>();

		// The longer screen side is used as the floor width, so the floor spans the screen in
		// either orientation.
		float longueur = Mathf.Max(Screen.width, Screen.height);

		// Children are read by fixed index: 0 background, 1 title, 2 bird, 3 floor, 4 info, 5
		// heart, 6 pause, 7 gameover; reordering them in the hierarchy breaks this.
		Image background = transform.GetChild(0).GetComponent<Image>();
		float canvas_ratio = (float)Screen.width / Screen.height;
		float sprite_ratio = background.rectTransform.sizeDelta.x / background.rectTransform.sizeDelta.y;
		// Cover fit: a screen wider than the sprite fills the width and overflows the height, e.g.
		// 1920x1080 (1.78) with sprite ratio 1.5 gives 1920x1280.
		if (canvas_ratio > sprite_ratio) {
			background.rectTransform.sizeDelta = new Vector2(Screen.width, Screen.width / sprite_ratio);
		} else {
			background.rectTransform.sizeDelta = new Vector2(Screen.height * sprite_ratio, Screen.height);
		}

		Image bird = transform.GetChild(2).GetComponent<Image>();
		bird.rectTransform.sizeDelta = new Vector2(0.279f * Screen.height, 0.279f * Screen.height);
		bird.rectTransform.localPosition = new Vector2(0.0f, (0.2f + canvas_bottom) * Screen.height);



		Image floor = transform.GetChild(3).GetComponent<Image>();

		Text title = transform.GetChild(1).GetComponent<Text>();
		title.rectTransform.localPosition = new Vector2(0.0f, -0.025f * Screen.height);
		// The font scales by the smaller ratio to a 916x537 reference, so 1832x1074 gives size
		// 160.
		float rw = Screen.width/916.0f, rh = Screen.height/537.0f;
		title.fontSize = (int)(80.0f * Mathf.Min(rw, rh));
		title.alignment = TextAnchor.UpperCenter;

		Image info = transform.GetChild(4).GetComponent<Image>();
		info.rectTransform.sizeDelta = new Vector2(0.09f * Screen.width, 0.09f * Screen.height);
		float info_height = Mathf.Min(info.rectTransform.sizeDelta.x, info.rectTransform.sizeDelta.y);
		// This equals 0.037 * min(width, height) plus half the icon, so the icon sits the same
		// distance in from the left and bottom edges.
		float info_position = Mathf.Min(0.037f * Screen.width + (info_height/2.0f), 0.037f * Screen.height + (info_height/2.0f));
		info.rectTransform.localPosition = new Vector2(info_position + canvas_left * Screen.width, info_position +  canvas_bottom * Screen.height);
		heart = transform.GetChild(5).GetComponent<Image>();



		GameObject pause = transform.GetChild(6).gameObject;

		GameObject gameover = transform.GetChild(7).gameObject;
		if (ApplicationModel.menu_type == 0) {
			rain.Stop();
			rain_wind.windMain = 0.0f;
			title.text = "JumpLeo!";
			floor.sprite = sprites[0];
			floor.rectTransform.sizeDelta = new Vector2(longueur, 0.387f * Screen.height);
			// The floor's horizontal offset is derived from the bird's height, so the two keep
			// their relative placement on any screen.
			floor.rectTransform.localPosition = new Vector2(-199.0f * (bird.rectTransform.sizeDelta.y / 190.0f) * 0.3f, (0.4845f + canvas_bottom) * Screen.height);

			heart.enabled = true;
			dir = false;
			pos_max = 0.6645f * Screen.height;
			pos_min = 0.6445f * Screen.height;
			heart.rectTransform.sizeDelta = new Vector2(0.085f * Screen.height,0.085f * Screen.height);
			heart.rectTransform.localPosition = new Vector2(0.15f*Screen.height, (pos_max+canvas_bottom*Screen.height));

			pause.SetActive(false);
			gameover.SetActive(true);
			Image quitb = gameover.transform.GetChild(0).GetComponent<Image>();
			Text quitt = gameover.transform.GetChild(1).GetComponent<Text>();
			float left = (0.0666f * Screen.width);
			RectTransform gameover_rect = gameover.GetComponent<RectTransform>();
			// The same pixel margin from the left and top edges places the quit panel in the
			// top-left corner.
			gameover_rect.localPosition = new Vector2(left+canvas_left*Screen.width, -left+canvas_top*Screen.height);
			quitb.rectTransform.sizeDelta = new Vector2(0.382f * Screen.width, 0.093f * Screen.height);
			quitt.rectTransform.sizeDelta = new Vector2(0.382f * Screen.width, 0.093f * Screen.height);
			quitt.rectTransform.localPosition = new Vector2(0.0f,-0.004f*Screen.height);
			quitt.fontSize = (int)(30.0f * Mathf.Min(Screen.width/859.0f, Screen.height/537.0f));
		} else {
			title.text = "Game Over!";
			title.color = new Color(1.0f,1.0f,1.0f);
			bird.sprite = sprites[3];

			background.sprite = sprites[4];
			background.color = new Color(1.0f, 1.0f, 1.0f, 0.4f);
			// The ratio is recomputed from the new sprite's rect because the sizeDelta set above
			// reflects the previous sprite.
			canvas_ratio = (float)Screen.width / Screen.height;
			sprite_ratio = background.sprite.rect.width / background.sprite.rect.height;
			if (canvas_ratio > sprite_ratio) {
				background.rectTransform.sizeDelta = new Vector2(Screen.width, Screen.width / sprite_ratio);
			} else {
				background.rectTransform.sizeDelta = new Vector2(Screen.height * sprite_ratio, Screen.height);
			}

			Camera.main.backgroundColor = new Color(0.03921569f,0.28627452f,0.35686275f);

			floor.sprite = sprites[1];
			floor.rectTransform.sizeDelta = new Vector2(longueur, 0.25f * Screen.height);
			floor.rectTransform.localPosition = new Vector2(-0.0400f * Screen.height, (0.4145f + canvas_bottom) * Screen.height);

			heart.sprite = sprites[5];
			heart.rectTransform.sizeDelta = new Vector2(0.085f * Screen.height,0.085f * Screen.height);
			heart.rectTransform.localPosition = new Vector2(0.15f*Screen.height, (0.35f + canvas_bottom) * Screen.height);

			pause.SetActive(true);

			Text score_label = pause.GetComponent<Text>();
			score_label.fontSize = (int)(44.0f * Mathf.Min(Screen.width/859.0f, Screen.height/537.0f));
			score_label.alignment = TextAnchor.UpperCenter;
			if (PlayerPrefs.HasKey("last")) {
				// Rounds to two decimals, e.g. 12.3456 becomes 1234.56, then 1235, then 12.35;
				// when no "last" key exists a "?" is shown.
				score_label.text = "Score: "+ Mathf.Round(PlayerPrefs.GetFloat("last") * 100.0f) / 100.0f + "m\n";
			} else {
				score_label.text = "Score: ?m\n";
			}
			if (PlayerPrefs.HasKey("hscore")) {
				score_label.text += "Best: " + Mathf.Round(PlayerPrefs.GetFloat("hscore") * 100.0f) / 100.0f + "m";
			} else {
				score_label.text += "Best: 0.00m";
			}

			Image quitb = pause.transform.GetChild(1).GetComponent<Image>();
			Image restart = pause.transform.GetChild(0).GetComponent<Image>();
			Image gpg = pause.transform.GetChild(2).GetComponent<Image>();
			Image info1 = pause.transform.GetChild(3).GetComponent<Image>();
			RectTransform gameover_rect = pause.GetComponent<RectTransform>();
			float thick = 0.0056f * Screen.height;
			float restart_y = 0.0279f * Screen.height;
			float score_label_y = -0.169f * Screen.height;
			float width = 0.420f * Screen.width;
			// The panel height spans from the score label's y to the restart bar's y plus one bar
			// thickness, and adding height/2 puts those bars at the panel's top and bottom edges.
			float height = (restart_y - score_label_y)+thick;
			float left = -0.0708f*Screen.height;
			float rect_width = 0.0f;
			gameover_rect.sizeDelta = new Vector2(width, height);
			gameover_rect.localPosition = new Vector2(rect_width, (canvas_top-0.326f)*Screen.height);
			restart.rectTransform.sizeDelta = new Vector2(width, thick);
			restart.rectTransform.localPosition = new Vector2(-rect_width, restart_y+height/2.0f);
			quitb.rectTransform.sizeDelta = new Vector2(width, thick);
			quitb.rectTransform.localPosition = new Vector2(-rect_width, score_label_y+height/2.0f);

			gpg.rectTransform.sizeDelta = new Vector2(height, thick);
			// The gpg and info1 bars are placed at x = ∓width/2, the panel's left and right edges.
			gpg.rectTransform.localPosition = new Vector2(-(rect_width+(width/2.0f)), left+height/2.0f);

			info1.rectTransform.sizeDelta = new Vector2(height, thick);
			info1.rectTransform.localPosition = new Vector2(width/2.0f - rect_width, left+height/2.0f);
			gameover.SetActive(false);

			info.sprite = sprites[2];
		}
	}

	void Start() {
		// The sign-in runs only while first_gpg_test is set; its callback clears the flag, records
		// the result and reloads the high score.
		if (ApplicationModel.menu_type != 1) {
			if (ApplicationModel.first_gpg_test) {
				PlayGamesPlatform.Activate();
				UnityEngine.Social.localUser.Authenticate((bool success) => {
					ApplicationModel.first_gpg_test = false;
					ApplicationModel.gpg_connected = success;
					LoadHighScore();
				});
			}
		} else {
			GameObject.Find("Orage").GetComponent<SoundScript>().Fade(FadeType.In);
			// The score is truncated to whole metres, and the report's result is ignored.
			UnityEngine.Social.ReportScore((long)PlayerPrefs.GetFloat("last"), "YOUR_LEADERBOARD_ID", (bool success) => {
			});
			if (PlayerPrefs.GetFloat("last") < 50.0f) {
				PlayGamesPlatform.Instance.IncrementAchievement("YOUR_ACHIEVEMENT_ID_SHORT_RUN", 1, (bool success) => {});
			}
		}
		// Runs on every path, whatever the sign-in state.
		LoadHighScore();

	}
	// Update is called once per frame
	void Update () {
		if (ApplicationModel.menu_type == 0) {
			if (dir) {
				heart.rectTransform.localPosition += new Vector3(0, Time.deltaTime * speed, 0);
				// On reaching a bound the heart is snapped to it and reversed, so overshoot from a
				// large deltaTime does not accumulate.
				if (heart.rectTransform.localPosition.y >= pos_max - Screen.height/2) {
					dir = false;
					heart.rectTransform.localPosition = new Vector2(0.15f*Screen.height, (pos_max-Screen.height/2));
				}
			} else {
				heart.rectTransform.localPosition -= new Vector3(0, Time.deltaTime * speed, 0);
				if (heart.rectTransform.localPosition.y <= pos_min - Screen.height/2) {
					dir = true;
					heart.rectTransform.localPosition = new Vector2(0.15f*Screen.height, (pos_min-Screen.height/2));
				}
			}
		}
		
	}

	/// <summary>
	/// Requests one player-centred, public, all-time entry and acts only on a valid reply holding
	/// exactly one score; the local best is only raised, never lowered, and Save persists it.
	/// </summary>
	void LoadHighScore() {
		PlayGamesPlatform.Instance.LoadScores("YOUR_LEADERBOARD_ID", LeaderboardStart.PlayerCentered, 1, LeaderboardCollection.Public, LeaderboardTimeSpan.AllTime, (data) => {

			if (data.Valid && data.Scores.Length == 1) {
				if(data.Scores[0].value > PlayerPrefs.GetFloat("hscore")) {
					PlayerPrefs.SetFloat("hscore", data.Scores[0].value);
					PlayerPrefs.Save();

				}
			}
		});
	}

}
