/*
 * Runs the player character: a charged jump, a state number that picks sprite, skeleton sprite and
 * collider, landing detection, a distance score, camera follow, music stages and the game-over
 * path. PrepareJump is called repeatedly to grow jumpPower, then Jump releases it. State 3 is
 * falling, 2 rising, 0 and 1 can jump, 4 to 7 run after a landing and wrap to 0, and 10 means
 * dying. Falling below y = -5 fades the music, plays a sound, then Reset saves the scores and
 * reloads "main" with menu_type 1. Extensions.other returns the opposite fade direction.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Extensions
{
	/// <summary>
	/// In maps to Out; every other value maps to In.
	/// </summary>
	public static FadeType other(this FadeType ft) {
		switch (ft) {
		case FadeType.In:
			return FadeType.Out;
		default:
			return FadeType.In;
		}
	}
}

public class PersoScript : MonoBehaviour {
	[SerializeField] private Sprite[] sprites;
	[SerializeField] private Sprite[] skeleton_sprites;
	/// <summary>
	/// One collider per state index; ApplyState enables only the current one, so each array needs
	/// at least eight entries.
	/// </summary>
	[SerializeField] private BoxCollider2D[] colliders;

	private int state;
	/// <summary>
	/// Each jump moves the sprite's alpha toward 1 by a share of the remaining gap, never less than
	/// min_alpha, e.g. alpha 0.5, percent 0.2, min 0.05 gives 0.6.
	/// </summary>
	public float percent_alpha;
	public float min_alpha;
	private SpriteRenderer sp;
	private SpriteRenderer skeleton_sp;
	/// <summary>
	/// Frame counter reset by ApplyState and shared by the jump-enable, jump-disable and
	/// landing-sequence timers.
	/// </summary>
	private int wait_frame;
	public float jumpMin;
	public float jumpMax;
	public float stepPerS;
	public Vector2 dir;
	private float jumpPower;
	private Rigidbody2D rb;
	private bool jumpEnable;
	private bool hasjump;
	private Text score;
	public float meter;
	public float offset;
	/// <summary>
	/// meter is the largest x distance from this start point and never decreases.
	/// </summary>
	private float initx;
	private float maxvelocity;
	private GameObject col;
	private BackgroundScript backs;
	private CanvasGameScript bgs;
	private Text howto;
	private Image content;
	private float content_height;
	private float content_max_size;

	/// <summary>
	/// Music stage: 0 begin loop, 1 waiting for it to end, 2 middle loop, 3 main track faded in.
	/// </summary>
	private int step;
	private SoundScript beginSource;
	private SoundScript middleSource;
	private SoundScript mainSource;
	private SoundScript froissement;

	void Awake () {
		step = 0;
		beginSource = GameObject.Find("BeginSound").GetComponent<SoundScript>();
		middleSource = GameObject.Find("MiddleSound").GetComponent<SoundScript>();
		mainSource = GameObject.Find("MainSound").GetComponent<SoundScript>();
		froissement = GameObject.Find("Froissement").GetComponent<SoundScript>();
		backs = gameObject.GetComponent<BackgroundScript>();
		bgs = GameObject.Find("Canvas").GetComponent<CanvasGameScript>();
		howto = GameObject.Find("HowTo").GetComponent<Text>();
		content = GameObject.Find("Content").GetComponent<Image>();
		content_height = (15.0f * (Screen.height / 537.0f));
		content_max_size = (250.0f * (Screen.width / 859.0f));
		// A "howto" value of 0 marks the hint as already shown, so its text is hidden; on first
		// run the text is chosen by platform and language and the key is written.
		if (PlayerPrefs.HasKey("howto")) {
			if (PlayerPrefs.GetInt("howto") == 0) {
				Color txtc = howto.color;
				txtc.a = 0.0f;
				howto.color = txtc;
			}
		} else {
			if (Application.platform != RuntimePlatform.Android) {
				if (Application.systemLanguage == SystemLanguage.French) {
					howto.text = "Pour jouer, maintenez ESPACE puis relâcher afin de sauter.\nLa puissance du saut dépend du temps de pression.";
				} else {
					howto.text = "To play, press and relax SPACE to jump.\nThe power of the jump depends on the time you press.";
				}
			} else {
				if (Application.systemLanguage == SystemLanguage.French) {
					howto.text = "Pour jouer, appuyer sur l'écran puis relâcher afin de sauter.\nLa puissance du saut dépend du temps de pression.";
				}
			}
			howto.rectTransform.sizeDelta = new Vector2(Screen.width, Screen.height);
			howto.rectTransform.localPosition = new Vector2(0,-0.13f*Screen.height);
			howto.fontSize = (int)(25.0f * Mathf.Min(Screen.width/859.0f, Screen.height/537.0f));
			PlayerPrefs.SetInt("howto", 0);
			PlayerPrefs.Save();
		}
		hasjump = false;
		jumpPower = 0;
		maxvelocity = 8.0f;
		col = null;
		state = 3;
		rb = GetComponent<Rigidbody2D>();
		sp = GetComponent<SpriteRenderer>();
		// The character starts invisible in state 3 and falls until its first landing.
		sp.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		skeleton_sp = transform.GetChild(0).GetComponent<SpriteRenderer>();
		jumpEnable = false;
		score = GameObject.Find("ScoreLabel").GetComponent<Text>();
		meter = 0;
		initx = transform.position.x;
		setPowerContent();
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Fade is requested every frame until all three sources are silent; only then does the
		// state become 10 and the one-shot sound play, and Reset runs once that sound ends.
		if (transform.position.y < -5) {
			if (state != 10) {
				beginSource.Fade(FadeType.Out,3.0f);
				middleSource.Fade(FadeType.Out,3.0f);
				mainSource.Fade(FadeType.Out,3.0f);
				if (!beginSource.isPlaying() && !middleSource.isPlaying() && !mainSource.isPlaying()) {
					state = 10;
					froissement.PlayOnce();
				}
			} else {
				if (!froissement.isPlaying()) {
					Reset();
				}
			}
		} else {
			if (state == 0 && jumpPower > 0) {
				ApplyState(1);
			}
			// After reaching state 0, jumping becomes possible on the fourth frame.
			if (state == 0 && !jumpEnable) {
				if (wait_frame > 2) {
					jumpEnable = true;
				} else {
					wait_frame += 1;
				}
			}
			// After a jump, while not yet rising or falling, jumpEnable stays on for only a few
			// frames.
			if (state != 2 && state != 3 && hasjump) {
				if (wait_frame > 2) {
					jumpEnable = false;
				} else {
					wait_frame += 1;
				}
			}
			if (col != null) {
				// A collided object whose top is above a point one third of the sprite's height
				// below its centre counts as a side contact and blocks jumping.
				if (col.transform.position.y + col.GetComponent<Renderer>().bounds.size.y/2 > transform.position.y-sp.bounds.size.y/3) {
					jumpEnable = false;
				}
			}
			
			// Zero vertical velocity keeps the current state.
			if (!jumpEnable) {
				if (rb.velocity.y > 0 && state != 2) {
					ApplyState(2);
				} else if (rb.velocity.y < 0 && state != 3) {
					ApplyState(3);
				}
			}
			if (state == 2) {
				// pv is capped at 1, so velocity 8 or more gives no tilt and velocity 0 gives -30
				// degrees; when falling, velocity -4 gives nv -0.5 and 15 degrees.
				float pv = Mathf.Min(rb.velocity.y/maxvelocity, 1.0f);
				transform.rotation = Quaternion.Euler(0, 0, -30*(1-pv));
			} else if (state == 3) {
				float nv = Mathf.Min(rb.velocity.y/maxvelocity, 1.0f);
				transform.rotation = Quaternion.Euler(0, 0, 30*(1+nv));
			} else if (state > 3) {
				if (wait_frame > 1) {
					ApplyState((state+1)%8);
				} else {
					wait_frame += 1;
				}
			}
			if (transform.position.x - initx > meter) {
				meter = transform.position.x - initx;
			}
			if (meter > 0.0f) {
				score.text = "Score: " + Mathf.Round(meter*100.0f)/100.0f;
			}
			
			// The camera follows x only, keeping offset units behind the character.
			Camera.main.transform.position = new Vector3(transform.position.x-offset, Camera.main.transform.position.y, Camera.main.transform.position.z);
			// At 50 m the begin loop is stopped; once it ends the middle loop starts, and at 150 m
			// the main track fades in over the middle one.
			switch (step) {
			case 0:
				if (meter >= 50.0f) {
					step = 1;
					beginSource.StopLoop();
				}
				break;
			case 1:
				if (!beginSource.isPlaying()) {
					step = 2;
					middleSource.PlayLoop();
				}
				break;
			case 2:
				if (meter >= 150.0f) {
					step = 3;
					mainSource.Fade(FadeType.In, middleSource, 0.8f);
				}
				break;
			}
		}
		// The checks are nested, so each higher achievement implies the lower ones, and they are
		// reported every frame, including on the dying path.
		if (meter >= 100.0f) {
			UnityEngine.Social.ReportProgress("YOUR_ACHIEVEMENT_ID_100M", 100.0f, (bool success) => {});
			if (meter >= 200.0f) {
				UnityEngine.Social.ReportProgress("YOUR_ACHIEVEMENT_ID_200M", 100.0f, (bool success) => {});
				if (meter >= 500.0f) {
					UnityEngine.Social.ReportProgress("YOUR_ACHIEVEMENT_ID_500M", 100.0f, (bool success) => {});
					if (meter >= 1000.0f) {
						UnityEngine.Social.ReportProgress("YOUR_ACHIEVEMENT_ID_1000M", 100.0f, (bool success) => {});
					}
				}
			}
		}

	}
	public void Jump() {
		if (jumpEnable) {
			if (state == 0 || state == 1) {
				if (jumpPower != 0) {
					col = null;
					hasjump = true;
					transform.localPosition += new Vector3(0.25f, 0.1f, 0);
					// The position nudge before the force lifts the character off the surface it
					// stands on.
					rb.AddForce(dir*jumpPower);
					backs.Parallax(dir*jumpPower);
					sp.color = new Color(1.0f, 1.0f, 1.0f, Mathf.Min(1.0f, sp.color.a + Mathf.Max(min_alpha, (1.0f-sp.color.a)*percent_alpha)));
					skeleton_sp.color = new Color(1.0f, 1.0f, 1.0f, Mathf.Max(0.0f, skeleton_sp.color.a - Mathf.Max(min_alpha, (1.0f-skeleton_sp.color.a)*percent_alpha)));
					Color txtc = howto.color;
					txtc.a = Mathf.Max(0.0f, txtc.a - 0.2f);
					howto.color = txtc;
					bgs.downAlphaBG();
					jumpPower = 0;
					setPowerContent();
				}
			}
		}
	}

	public void PrepareJump() {
		if (jumpEnable) {
			if (jumpPower == 0 && jumpMin > 0) {
				jumpPower = jumpMin;
			} else {
				// Each call after the first adds stepPerS * fixedDeltaTime, e.g. 100 * 0.02 = 2,
				// capped at jumpMax; the first call sets jumpMin when that is positive.
				jumpPower += stepPerS*Time.fixedDeltaTime;
				jumpPower = Mathf.Min(jumpPower, jumpMax);
			}
			setPowerContent();
		}
	}

	void Reset () {
		// "hscore" is only raised; "last" always takes this run's distance, and menu_type 1 makes
		// the reloaded scene show the game-over screen.
		if (!PlayerPrefs.HasKey("hscore") || PlayerPrefs.GetFloat("hscore") < meter) {
			PlayerPrefs.SetFloat("hscore", meter);
		}
		UnityEngine.Social.ReportScore((long)meter, "YOUR_LEADERBOARD_ID", (bool success) => {});
		PlayerPrefs.SetFloat("last", meter);
		PlayerPrefs.Save();
		ApplicationModel.menu_type = 1;
		SceneManager.LoadScene("main");
	}

	void OnCollisionEnter2D(Collision2D c) {
		col = c.gameObject;
		// Half extents of the hit object, with its width divided by its child count so one child's
		// width is used.
		Vector2 colsize = new Vector2(c.collider.bounds.size.x/col.transform.childCount, c.collider.bounds.size.y)/2;
		Vector2 pcol = c.contacts[0].point - (Vector2)col.transform.position;
		
		// Both terms are 0 at the hit object's left edge and top edge; a contact nearer the left
		// edge than the top, with a 0.1 margin, is a side hit that pushes the character back, e.g.
		// left edge halfway down gives 0.1 < 1.
		if (Mathf.Abs((pcol.x+colsize.x)/colsize.x)+0.1f < Mathf.Abs((pcol.y-colsize.y)/colsize.y)) {
			jumpEnable = false;
			rb.AddForce(new Vector2(-70.0f,0.0f));
		} else { 
			// Only a rising or falling character lands, entering state 4 with velocity cleared.
			if (state > 1 && state < 4) {
				ApplyState(4);
				transform.localPosition += new Vector3(0, 0.15f, 0);
				rb.velocity = Vector2.zero;
				jumpEnable = true;
				hasjump = false;
			}
		}
		
	}
	void OnCollisionExit2D() {
		// Leaving any contact blocks jumping until the next landing.
		jumpEnable = false;
	}

	void ApplyState(int s) {
		// Once the state is 10, later state changes are ignored.
		if (state != 10) {
			colliders[state].enabled = false;
			colliders[s].enabled = true;
			sp.sprite = sprites[s];
			skeleton_sp.sprite = skeleton_sprites[s];
			state = s;
			wait_frame = 0;
			transform.rotation = Quaternion.identity;
		}
	}
	public bool GetJump() {
		return hasjump;
	}
	private void setPowerContent() {
		// Maps jumpMin to 0 and jumpMax to content_max_size, clamped at 0, e.g. min 2, max 10 and
		// power 6 give half the size; the y offset shrinks by half of that length.
		float ps = Mathf.Max(0.0f, (jumpPower-jumpMin)/(jumpMax-jumpMin)*content_max_size);
		content.rectTransform.localPosition = new Vector2(-content_height, (content_max_size-ps)/2);
		content.rectTransform.sizeDelta = new Vector2(2.0f*content_height, ps);
	}
}
