using UnityEngine;
using UnityEngine.UI;
using System;

/**
 * This class controls the game canvas and all of its components, ie the tutorial, the scores, the power bar, the background image
 * It will also change the color of lots of things depending on the hour of the day that it is
 **/
public class CanvasGameScript : MonoBehaviour {

    public float max_alpha;     //The faster the charachter goes, the faster the background image fades in, we need to cap the quickness
    public float percent_alpha; //The percent by which the new alpha value of the background image will be taken from 1 - old alpha
    public float start_alpha;   //The alpha at the beginning of the game
    private Image background;   //The background image
    private float alpha = 0;     //The current value of the background image alpha
	
    /**
	 * This function is called before the Start
	 * Don't use it anywhere but here
	 **/
    void Awake () {
        Camera.main.backgroundColor = getBackgroundColor(); //Set the camera background color to match that of the background image

        background = transform.GetChild(0).GetComponent<Image>();

        float screen_ratio = (float)Screen.width / Screen.height;
        float i_width = background.rectTransform.sizeDelta.x;
        float i_height = background.rectTransform.sizeDelta.y;
        float image_ratio = i_width / i_height;
        // The image is scaled to cover the screen at its own aspect. E.g. a 2:1 screen with a
        // 1.5:1 image takes the full width and overflows vertically.
        if (screen_ratio > image_ratio)
        {
            background.rectTransform.sizeDelta = new Vector2(Screen.width, Screen.width / image_ratio);
        } else
        {
            background.rectTransform.sizeDelta = new Vector2(Screen.height * image_ratio, Screen.height);
        }

        alpha = start_alpha;
        background.color = new Color(1.0f, 1.0f, 1.0f, alpha);

        // Lowering the order by 30 makes this canvas render beneath canvases of higher order.
        GetComponent<Canvas>().sortingOrder -= 30;


        // UI sizes scale against an 859 x 537 reference, and the smaller ratio wins so text fits.
        // E.g. 1718 x 537 gives min(2, 1) * 30 = font 30.
        float ys = Screen.height / 537.0f;
        float xys = Screen.width / 859.0f;
        int fontSize = (int)(30.0f * Mathf.Min(xys, ys));

        Text sc = GameObject.Find("ScoreLabel").GetComponent<Text>();
        sc.fontSize = fontSize;
        Text hsc = GameObject.Find("HighScoreLabel").GetComponent<Text>();
        hsc.fontSize = fontSize;

        if (PlayerPrefs.HasKey("hscore"))
        {
            // The score is rounded to two decimals, so 12.346 shows as 12.35. A whole value such
            // as 12 prints without ".00".
            hsc.text = "High Score: " + Mathf.Round(PlayerPrefs.GetFloat("hscore") * 100.0f) / 100.0f;
        }
        else
        {
            hsc.text = "High Score: 0.00";
        }

        float m = 10.0f * ys;
        float mx = 15.0f * xys;
        sc.rectTransform.offsetMin = new Vector2(mx, 0.0f);
        sc.rectTransform.offsetMax = new Vector2(0,-m);
        hsc.rectTransform.offsetMin = new Vector2(0.0f, 0.0f);
        hsc.rectTransform.offsetMax = new Vector2(-mx, -m);

        GameObject how2play = GameObject.Find("HowTo");
        RectTransform how2playT = how2play.GetComponent<RectTransform>();
        how2playT.sizeDelta = new Vector2(Screen.width, Screen.height);
        how2playT.localPosition = new Vector2(0.0f, (Screen.height / 2) - 100.0f*ys);
        Text htpT = how2play.GetComponent<Text>();
        htpT.fontSize = (int)(25.0f * Math.Min(xys, ys));
        Color newColorH2P = getHowToColor();
        // The text keeps its own alpha, so only the hue follows the time of day.
        newColorH2P.a = htpT.color.a;
        htpT.color = newColorH2P;

        GameObject power = GameObject.Find("Power");
        float p_size = 250.0f * xys;
        // The bar is never thinner than 1 unit.
        float pb_size = Mathf.Max(1.0f, 30.0f * ys);
        RectTransform powerT = power.GetComponent<RectTransform>();
        powerT.localPosition = new Vector2(mx + (p_size - Screen.width) / 2.0f, (Screen.height / 2.0f) - 50.0f * ys);
        Image powerB = power.transform.GetChild(0).GetComponent<Image>();
        powerB.color = getPowerColor();
        Image powerLB = power.transform.GetChild(1).GetComponent<Image>();
        Image powerLL = power.transform.GetChild(2).GetComponent<Image>();
        Image powerLR = power.transform.GetChild(3).GetComponent<Image>();
        Image powerLU = power.transform.GetChild(4).GetComponent<Image>();

        // Border lines are xys thick: the left and bottom ones span the bar length, the other two
        // its thickness.
        powerLL.rectTransform.sizeDelta = powerLB.rectTransform.sizeDelta = new Vector2(xys, p_size);
        powerLL.rectTransform.localPosition = new Vector2(-pb_size, 0.0f);

        powerLU.rectTransform.sizeDelta = powerLR.rectTransform.sizeDelta = new Vector2(xys, pb_size);
        powerLR.rectTransform.localPosition = new Vector2(-(pb_size / 2), ((p_size-xys) / 2));
        powerLU.rectTransform.localPosition = new Vector2(-(pb_size / 2), -((p_size - xys) / 2));
    }

    /**
     * This function is called before the first frame,
     * not used
     **/
    void Start () {
		
	}
	
	/**
     * This function is called before every frame
     **/
	void Update () {
		if(background.color.a > alpha)
        {
            // This fades toward the target alpha without going below it, and the step shrinks as
            // frames get slower. E.g. at 50 fps it is 0.1 / 200 = 0.0005 per frame.
            background.color = new Color(1.0f, 1.0f, 1.0f, Mathf.Max(alpha, background.color.a - 0.1f / (Time.deltaTime * 10000.0f)));
        }
	}

    /**
     * This function is called by the jump script to make the background image fade back in bit by bit
     * We cap the move, as to not fade in the image too quickly when speed is important
     **/
    public void downAlphaBG()
    {
        // The target only ever drops, by a share of its distance from 1, capped at max_alpha and
        // floored at 0. E.g. alpha 0.6, percent 0.5 and max 0.1 give 0.5.
        alpha = Mathf.Max(0.0f, alpha - Mathf.Min(max_alpha, (1.0f-alpha) * percent_alpha));
    }

    /**
     * Change the color of the power bar if it's sundown
     * or pinky mauve if it's sunset
     **/
    private Color getPowerColor ()
    {
        // minute is the distance from noon, 0 to 720. E.g. 15:30 and 08:30 both give 210, which
        // falls inside the 200 to 270 window.
        int minute = Math.Abs(DateTime.Now.Minute + 60 * DateTime.Now.Hour - 12 * 60);
        if (minute <= 270 && minute >= 200)
        {
            return new Color(168f / 255f, 225 / 255f, 229 / 255f);
        } else
        {
            return new Color(112 / 255f, 193 / 255f, 189 / 255f);
        }
    }

    /**
     * Change the color of the how to play if it's sundown
     * or reddish if it's sunset
     **/
    private Color getHowToColor()
    {
        int minute = Math.Abs(DateTime.Now.Minute + 60 * DateTime.Now.Hour - 12 * 60);
        // From 200 minutes away from noon the text turns white.
        if (minute >= 200)
        {
            return new Color(255/255f, 255/255f, 255/255f);
        }
        else
        {
            return new Color(79 / 255f, 119 / 255f, 114/255f);
        }
    }

    /**
     * Set the color of the background image
     * the idea is that it changes slightly throughout the day,
     * it takes its lightest blue color at noon,
     * it takes its black red and blue color by the end of the day
     **/
    private Color getBackgroundColor()
    {
        int minute = Math.Abs(DateTime.Now.Minute + 60*DateTime.Now.Hour - 12 * 60);

        // The colour holds its noon value until 2 hours from noon, then fades over 5 hours and
        // stays at (10, 73, 91) from 7 hours on. E.g. 16:30 gives 150 of 300 fade minutes, so r =
        // 10 + 79 = 89.
        if (minute >= 2 * 60)
        {
            minute = minute - 2 * 60;
        } else
        {
            minute = 0;
        }
        int end = 5 * 60;
        int r = 10+(int)(Mathf.Max(0.0f, (1.0f - ((float)minute / end)))*(168.0f - 10.0f));
        int g = 73 + (int)(Mathf.Max(0.0f, (1.0f - ((float)minute / end))) * (225 - 73.0f));
        int b = 91 + (int)(Mathf.Max(0.0f, (1.0f - ((float)minute / end))) * (229 - 91.0f));
        return new Color(r/255.0f, g/255.0f, b/255.0f);
    }
}
