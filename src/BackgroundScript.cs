using System.Collections.Generic;
using UnityEngine;

/**
 * This class allows the background image to be infinite
 **/
public class BackgroundScript : MonoBehaviour
{
    public GameObject background;    //The background image

    private ParticleSystem snow;    //The snow EFFECT
    private List<GameObject> backs; //List of background images

    private SpriteRenderer back;    //Renderer of the background image, used to get its width
    private Vector2 wait_force;     //The background speed force waiting to be applied
    private bool wait;      //Tells wether or not we are waiting to get the background in the screen before applying a force, so that it moves only after
    private int i;      //The background images index (should always be 0 or 1)
    private bool start; //Tells wether we have just started to talk the higher background to be in the screen, useful for wait, to not have to wait after setting the backgrounds up
    private float nwidth;   //Width of a background image, once resized to scalew
    
    /**
     * Called at the very beginning of the Game,
     * finds the needed reference, set variables to their small condition, ...
     **/
    private void Awake()
    {
        wait = false;
        backs = new List<GameObject>();
        back = background.GetComponent<SpriteRenderer>();
        snow = GameObject.Find("Snow").GetComponent<ParticleSystem>();

        Vector3 scaler = new Vector3(1.0f, 1.0f, 1.0f);
        float bwidth_s = back.sprite.bounds.size.x;
        float bheight_s = back.sprite.bounds.size.y;
        float orthoheight = Camera.main.orthographicSize * 2;
        float orthowidth = orthoheight / Screen.height * Screen.width;
        scaler.x = orthowidth / bwidth_s;
        scaler.y = orthoheight / bheight_s;
        // Both axes scale by the height ratio times 0.8, which keeps the sprite's aspect. E.g.
        // orthographicSize 5 and a sprite 10 units high give 10 / 10 * 0.8 = 0.8.
        Vector3 scalew = new Vector3(0.8f, 0.8f, 1.0f) * scaler.y;
        float bheight = bheight_s * scalew.y;
        nwidth = bwidth_s * scalew.x;
        // The first copy starts 40 units past the right screen edge. Its y aligns the image's
        // bottom edge with the bottom of a camera centred at y 0.
        Vector2 pos = new Vector2(40 + orthowidth + nwidth / 2.0f, (bheight - orthoheight) / 2.0f);
        backs.Add(Instantiate(background, pos, Quaternion.identity));
        backs[0].transform.localScale = scalew;
        // The second copy overlaps the first by 2 units. Update uses the same nwidth - 2 step when
        // it leapfrogs them.
        pos.x += nwidth -2;
        backs.Add(Instantiate(background, pos, Quaternion.identity));
        backs[1].transform.localScale = scalew;

        i = 0;
        start = true;
    }

    /**
     * Called after every awake
     * should not be used
     **/
    private void Start()
    {
    }

    /**
     * Called before every frame,
     * used below
     **/
    void Update()
    {

        if (start && backs[i].GetComponent<Renderer>().isVisible) start = false;

        // When this body stops or drops below y -4, both copies halt and any stored force is
        // dropped.
        if (gameObject.GetComponent<Rigidbody2D>().velocity.x == 0 || transform.localPosition.y < -4)
        {
            backs[0].GetComponent<Rigidbody2D>().velocity *= 0;
            backs[1].GetComponent<Rigidbody2D>().velocity *= 0;
            wait = false;
        } else if (wait && backs[i].GetComponent<Renderer>().isVisible)
        {
            backs[0].transform.localPosition += new Vector3(0.25f, 0, 0);
            backs[0].GetComponent<Rigidbody2D>().AddForce(wait_force);

            backs[1].transform.localPosition += new Vector3(0.25f, 0, 0);
            backs[1].GetComponent<Rigidbody2D>().AddForce(wait_force);
            wait = false;
        }

        int ni = (i + 1) %2;
        
        if (!start)
        {
            // Once the other copy has passed this object, the trailing copy jumps two widths
            // ahead, so the pair repeats without end.
            if (backs[ni].transform.localPosition.x < transform.localPosition.x)
            {
                backs[i].transform.localPosition += new Vector3(2 * (nwidth - 2), 0, 0);
                i = ni;
            }
        }

        if (!snow.isPlaying)
        {
            // Snow starts once the current copy's left edge is behind this object, and it is never
            // restarted while it plays.
            if (backs[i].transform.localPosition.x - nwidth / 2.0f < transform.localPosition.x)
            {
                snow.Play();
            }
        }
    }

    /**
     * applies a force on the backgrounds
     * they will move a little faster to the right, to simulate paralax
     **/
    public void Parallax(Vector2 d)
    {
        // Until the first copy has been seen on screen, the force is only stored for Update to
        // apply. A later call replaces it.
        if (!start){
            backs[0].transform.localPosition += new Vector3(0.25f, 0, 0);
            backs[0].GetComponent<Rigidbody2D>().AddForce(d);

            backs[1].transform.localPosition += new Vector3(0.25f, 0, 0);
            backs[1].GetComponent<Rigidbody2D>().AddForce(d);
            wait = false;

        } else
        {
            wait_force = d;
            wait = true;
        }
    }
}
