using UnityEngine;

/**
 * This class describe how a block will look like, inside the groups of blocks,
 * using one sprite, chosen in turn from the predefined sprites
 **/
public class BlockScript : MonoBehaviour {

    [SerializeField]
    private Sprite[] sprites;   //The list of predefined sprites

    private int sp;     //the changing index of the spirit, when it changes the spirit of the object changes
	
	// Use this for initialization
	void Start () {
   	}
	
	// Update is called once per frame
	void Update () {
        // The sprite is reapplied every frame, so sp must index into sprites.
        GetComponent<SpriteRenderer>().sprite = sprites[sp];
	}

    /**
     * changes the spirit of the object,
     * taking the predefineds spirits in turn
     **/
    public void setSprite(){
        // Every block placed under one BSIndex value gets the same sprite. E.g. index 7 over 3
        // sprites gives 1. An empty array makes the modulo throw.
        sp = MainScript.BSIndex % sprites.Length;
        GetComponent<SpriteRenderer>().sprite = sprites[sp];
    }
}
