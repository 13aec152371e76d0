using UnityEngine;

public class TrophyStarburstScript : MonoBehaviour {

    private SpriteRenderer rendy;
    private float timer = 0;

	// Use this for initialization
	void Start () {
        rendy = GetComponent<SpriteRenderer>();
    }
	
	// Update is called once per frame
	void Update () {
        // Advances 10 frames per second.
        timer += Time.deltaTime * 10;
        
        // Cycles through frames 0, 1 and 2.
        var frame = (int)timer % 3;

        rendy.sprite = GameResources.GetSprite("trophy-starburst_" + frame);



	}
}
