using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

/**
 * This class is used to spawn all the blocks and the perso,
 * making the game
 **/
public class MainScript : MonoBehaviour {

    public GameObject g;    //The first unit of blocks inside a group
    public GameObject b;    //The next unit of blocks inside a group
    public PersoScript ps;  //THe charachter

    public float persoX;    //The X position of the character as percentage of the screen horizontal size (from left to right)
    public float persoY;    //The Y position of the character as a percentage of the screen vertical size (from down to up)
    public float ymin;      //The bottom bound (percentage of the vertical size of the screen) for spawning new block groups
    public float ymax;      //The higher bound (percentage of the vertical size of the screen) for spawning new block groups
    public float jumpRMin;  //The lower bound factor (factor applied to the length of a jump) for spawning new block groups
    public float jumpRMax;  //The higher bound factor (factor applied to the length of a jump) for spawning new block groups

    public static int BSIndex = 0;  //The index of the current block

    [SerializeField]
    private AudioClip[] musics; //The list of musics possible to play

    public int buffer;  //The number of block groups that will be kept active by the time
    private List<GameObject> grounds;   //The currently active block groups
    private PersoScript perso;  //The instantiate of the charachter

    private float mass;     //The charachter's mass
    private float gravity;  //The intensity of the gravity
    private int ptr;    //The current block group

    private float screenx;  //Get back the size of the screen on the X axis
    private float screeny;  //Get back the size of the screen on the Y axis

    private Text score; //The score on screen

    private Vector2 bsize;  //The size of a normal block
    private Vector2 boffset;//The offset of a normal block

    private int pastBlocks; //The number of block groups that have already been spawned

    /**
     * Called at the very beginning of the Game,
     * finds the needed reference, set variables to their small condition, ...
     **/
    private void Awake()
    {
        pastBlocks = 0;
        bsize = g.GetComponent<BoxCollider2D>().size;
        boffset = g.GetComponent<BoxCollider2D>().offset;
        // screenx and screeny are the negated world coordinates of the bottom-left corner 10 units
        // out. Fractions map as (p * 2 - 1) * screenx, so p 0.5 lands on the origin.
        Vector3 corner = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0, 0, 10));
        screenx = -corner.x;
        screeny = -corner.y;
        grounds = new List<GameObject>();
        perso = Instantiate(ps, new Vector3((persoX * 2 - 1) * screenx, (persoY * 2 - 1) * screeny, -1f), Quaternion.identity);
        // E.g. persoX 0.25 and screenx 8 give (0.25 - 1) * 8 = -6.
        perso.offset = (persoX-1)*screenx;
        mass = perso.GetComponent<Rigidbody2D>().mass;
        gravity = -Physics2D.gravity.y;

        for (int i = 0; i < buffer; i++)
        {
            int nb_blocks = RandomBlocks();
            float length = bsize.x * nb_blocks;
            // The collider spans the whole group while blocks run rightward from the group origin.
            // Shifting by half the extra length centres it, e.g. 4 blocks 1 wide shift 1.5.
            Vector2 shift = new Vector2((length - bsize.x) / 2.0f, bsize.y * 0.05f);
            Vector2 pos = -shift;
            // The first group sits under the character at the ymin height. Each later one is
            // placed a reachable jump after the one before it.
            if (i == 0)
            {
                pos += new Vector2((persoX * 2 - 1) * screenx, (ymin*2-1)*screeny);
            }
            else
            {
                pos += NewGroundPos(i - 1, length, nb_blocks);
            }
            grounds.Add(Instantiate(g, pos, Quaternion.identity));
            var col = grounds[i].GetComponent<BoxCollider2D>();
            col.size = new Vector2(length, bsize.y);
            col.offset = shift + boffset;
            grounds[i].transform.GetChild(0).GetComponent<BlockScript>().setSprite();
            for (int j = 1; j < nb_blocks; j++)
            {
                GameObject block = Instantiate(b);
                block.transform.parent = grounds[i].transform;
                // Blocks sit one width apart. Raising z and lowering sortingOrder with j draws
                // later blocks behind earlier ones.
                grounds[i].transform.GetChild(j).localPosition = new Vector3(bsize.x * j, 0, j);
                grounds[i].transform.GetChild(j).GetComponent<BlockScript>().setSprite();
                var b_rend = grounds[i].transform.GetChild(j).GetComponent<SpriteRenderer>();
                b_rend.sortingOrder -= j;
            }
            // BSIndex advances once per group, so every block within a group shares a sprite.
            incBSIndex();
        }
    }

    /**
     * This function is called after the awake function
     **/
    void Start () {
        ptr = 0;
	}

    /**
     * This function is called before every physics computements
     * It's not been used
     **/
    void FixedUpdate () {
        
    }

    /**
     * This function is called before every frame
     * It's used to make the moves
     **/
    private void Update()
    {
        var col = grounds[ptr].GetComponent<BoxCollider2D>();
        
        //when the block group is outside the screen, instantiate a block group next to the one that is outside
        if (Camera.main.WorldToScreenPoint(grounds[ptr].transform.position + col.bounds.size).x < -1.0f)
        {
            int nb_blocks = RandomBlocks();
            // The group leaving on the left is reused. Destroy only takes effect at the end of the
            // frame, so childCount does not change during this loop.
            for (int i = nb_blocks; i < grounds[ptr].transform.childCount; i++)
            {
                Destroy(grounds[ptr].transform.GetChild(i).gameObject );
            }
            for (int i = grounds[ptr].transform.childCount; i < nb_blocks; i++)
            {
                GameObject block = Instantiate(b);
                block.transform.parent = grounds[ptr].transform;
                grounds[ptr].transform.GetChild(i).transform.localPosition = new Vector3(bsize.x * i, 0, 0);
                var b_rend = grounds[ptr].transform.GetChild(i).GetComponent<SpriteRenderer>();
                b_rend.sortingOrder -= i;
            }
            for (int i = 0; i < nb_blocks; i++)
            {
                grounds[ptr].transform.GetChild(i).GetComponent<BlockScript>().setSprite();
            }

            float length = bsize.x * nb_blocks;
            Vector2 shift = new Vector2((length - bsize.x) / 2.0f, bsize.y * 0.05f);
            col.size = new Vector2(length, bsize.y);
            col.offset = shift + boffset;
            // The previous group in ring order is (ptr - 1 + buffer) % buffer, e.g. ptr 0 with
            // buffer 5 gives 4. ptr then advances and wraps.
            grounds[ptr].transform.position = NewGroundPos(((ptr++) - 1+buffer) % buffer, length, nb_blocks) - shift;
            ptr %= buffer;
            incBSIndex();
        }

        bool m_click = false;
        foreach (Touch touch in Input.touches)
        {
            // Any touch that has not ended or been cancelled counts as held, so charging lasts
            // while a finger stays down.
            if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
            {
                m_click = true;
                break;
            }
        }

        //Prepare jump / jump
        if (Input.GetKey("space") || m_click)
        {
            perso.PrepareJump();
        } else
        {
            // Jump is called on every frame without input, not only on the frame of release.
            perso.Jump();
        }
    }

    /**
     * This function will change how many blocks are next to each other
     * with time and using chance randomly
     **/
    private int RandomBlocks()
    {
        // The stage rises every 5 placed groups. Weights are 10+n for 4 blocks, 6+n² for 3 and n²
        // for 2. E.g. stage 2 gives 12, 10 and 4 out of 26.
        int nbstage = (pastBlocks) / 5;
        if (nbstage == 0)
        {
            return 4;
        }
        int d2 = 10 + nbstage;
        int d3 = 6 + (nbstage * nbstage);
        int d4 = (nbstage * nbstage);
        int max = d2 + d3 + d4;
        int i = UnityEngine.Random.Range(0, max);
        if (i < d2)
        {
            return 4;
        } else if (i < d2 + d3)
        {
            return 3;
        } else
        {
            return 2;
        }
    }

    /**
     * Compute the new position for the new block group
     **/
    private Vector2 NewGroundPos(int prev, float length, int nb_blocks)
    {
        Vector2 pos = new Vector2(grounds[prev].transform.position.x, grounds[prev].transform.position.y);
        Vector2 newpos = new Vector2(-100, -100);
        // This retries until the group lies above the ymin floor. The starting y of -100 forces at
        // least one pass whenever the floor is above -100.
        while (newpos.y <= (ymin * 2 - 1) * screeny)
        {
            // Each block over 2 raises the minimum jump length by 0.1, so 4-block groups start 0.2
            // further.
            float length_jump = UnityEngine.Random.Range(perso.jumpMin * jumpRMin + 0.1f* (nb_blocks - 2), perso.jumpMax * jumpRMax);
            // Velocities come from the jump force divided by mass over one fixed step. t1 is the
            // time to reach the apex.
            float velocityy = (length_jump * perso.dir.y / mass) * Time.fixedDeltaTime;
            float t1 = velocityy / gravity;
            float velocityx = (length_jump * perso.dir.x / mass) * Time.fixedDeltaTime;
            float t2 = t1 + (length / velocityx);
            // s is the height once the group length has been covered after the apex, and it caps
            // the random height h.
            float s = pos.y - ((gravity) * t2 * t2 / 2) + (velocityy * t2);
            float h = UnityEngine.Random.Range((ymin * 2 - 1) * screeny, Mathf.Min(s, (ymax * 2 - 1) * screeny));
            float temp = velocityy * velocityy + 2 * (gravity) * (pos.y - h);
            // This solves the fall time down to height h from the ballistic equation and converts
            // it to a horizontal distance with velocityx.
            float wp = pos.x + (Mathf.Sqrt(temp) + velocityy) / (gravity) * velocityx;
            newpos = new Vector2(wp, h);
        }
        // Every placed group counts here, and this count drives the stage in RandomBlocks.
        pastBlocks+=1;
        return newpos;
    }

    /**
     * Change the current spirit of the next Block
     **/
    private void incBSIndex()
    {
        BSIndex= BSIndex + 1;
    }

    private void playMusic()
    {
    }
}
