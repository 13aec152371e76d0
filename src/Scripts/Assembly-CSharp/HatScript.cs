/*
 * Drives one falling hat prop. Init places the parent object, sets up the sprite through
 * BaseSpriteScript, picks a random tint and facing, then holds the hat frozen and hidden. Update
 * counts down a random delay and then releases physics once with a random push. While the body
 * moves vertically faster than 0.4 it plays an eight-frame spin, and it switches to the resting
 * sprite hat_8 when it slows. Init must run before the first unpaused Update, because Update uses
 * the cached Rigidbody and sprite script.
 */
using System;
using UnityEngine;

public class HatScript : MonoBehaviour {

    //------------------------------------------------
    private BaseSpriteScript spriteScript;
    private float animTimer;
    private int frame;
    private float startTimer;
    private bool ready;
    private Rigidbody rb;
    private bool flying = true;

    //------------------------------------------------
    public HatScript() {
    }

    //------------------------------------------------
    public void Init(float scale, Vector3 startPosition) {

        rb = GetComponent<Rigidbody>();
        transform.parent.transform.position = startPosition;

        GameObject spriteObj = transform.parent.Find("HatSprite").gameObject;
        spriteObj.transform.localScale = Vector3.one * scale;

        spriteScript = GetComponent<BaseSpriteScript>();
        spriteScript.Scale = scale;
        spriteScript.AddSprite(spriteObj);
        spriteScript.SpriteOffsetY = -0.2f;
        spriteScript.ShadowSprite = "shadow-med";
        spriteScript.Init();

        // set color randomly
        switch (UnityEngine.Random.Range(0, 4)) {
            // Random.Range with ints excludes the upper bound, so the draw is 0 to 3 and one of
            // the four cases always applies.
            case 0: spriteScript.GetRenderer(0).color = Color.white;
                break;
            case 1: spriteScript.GetRenderer(0).color = new Color(0.8f, 0.1f, 0.05f);
                break;
            case 2: spriteScript.GetRenderer(0).color = new Color(0.2f, 0.85f, 0.031f);
                break;
            case 3: spriteScript.GetRenderer(0).color = new Color(0.22f, 0.54f, 0.87f);
                break;
        }

        // Starting the counter at a random point between 0 and 3 makes the first frame change come
        // after a random part of a step.
        animTimer = UnityEngine.Random.Range(0.0f, 3.0f);

        // Half the time the sprite is mirrored by negating its x scale, keeping the size set
        // above.
        if (UnityEngine.Random.Range(0, 2) == 1) {
            spriteObj.transform.localScale = new Vector3(-spriteObj.transform.localScale.x, spriteObj.transform.localScale.y, spriteObj.transform.localScale.z);
        }

        // The hat stays kinematic and hidden until startTimer runs out in Update.
        GetComponent<Rigidbody>().isKinematic = true;
        spriteScript.SetActive(false);

        // A delay of 1 to 7 seconds passes before the hat appears and drops.
        startTimer = UnityEngine.Random.Range(1.0f, 7.0f);
    }

    //------------------------------------------------
    void Start() {

    }

    //------------------------------------------------
    void Update() {

        // Returning before the countdown means paused time does not count toward the release
        // delay.
        if (GameGlobal.SceneScript.Paused) {
            return;
        }
        
        if (startTimer > 0) {
            startTimer -= Time.deltaTime;
            return;
        }

        // This runs once, because ready stays true afterwards, so the push is applied a single
        // time.
        if (!ready) {
            GetComponent<Rigidbody>().isKinematic = false;
            spriteScript.SetActive(true);
            // The y part negates a draw between -2 and -33, which gives an upward push; the z part
            // is always negative.
            GetComponent<Rigidbody>().AddForce(new Vector3(UnityEngine.Random.Range(-3.0f, 3.0f), -UnityEngine.Random.Range(-2.0f, -33.0f), UnityEngine.Random.Range(-3.0f, -10.0f)));
            ready = true;
        }

        // Above 0.4 vertical speed the hat spins; otherwise the resting sprite is set again every
        // frame.
        if (Mathf.Abs(rb.velocity.y) > 0.4f) {
            flying = true;
        } else {
            flying = false;
            spriteScript.GetRenderer(0).sprite = GameResources.GetSprite("hat_8");
        }

        if (flying) {
            // The counter advances 50 units per second, so with the threshold of 3 a frame change
            // comes about every 0.06 seconds, cycling frames 0 to 7.
            animTimer += Time.deltaTime * 50;
            if (animTimer > 3) {
                animTimer = 0;
                frame++;
                if (frame > 7) frame = 0;
                spriteScript.GetRenderer(0).sprite = GameResources.GetSprite("hat_" + frame);
            }
        }
    }

}
