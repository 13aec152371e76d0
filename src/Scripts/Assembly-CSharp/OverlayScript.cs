/*
 * Dimming overlay driven by State: Off forces transparent black, FadeIn eases alpha toward 0.7,
 * and FadeOut eases it toward 0.
 */
using UnityEngine;

public class OverlayScript : MonoBehaviour {

    public enum States { Off, FadeIn, FadeOut }

    SpriteRenderer renderer;
    public States State;
    Vector3 leftPos;
    Vector3 centerPos;

    public void Init(States initState) {
        State = initState;
    }

    void Start() {
        renderer = GetComponent<SpriteRenderer>();

        // Start resets State to Off, replacing any value set before it ran.
        Init(States.Off);
    }

	void Update() {
        switch (State) {
            case States.Off:
                renderer.color = new Color(0, 0, 0, 0);
                break;
            case States.FadeIn:
                // Each frame closes a deltaTime*4 share of the gap, so at 0.02 s per frame alpha
                // goes from 0 to 0.056.
                renderer.color = new Color(0, 0, 0, Mathf.Lerp(renderer.color.a, 0.7f, Time.deltaTime * 4));
                break;
            case States.FadeOut:
                renderer.color = new Color(0, 0, 0, Mathf.Lerp(renderer.color.a, 0.0f, Time.deltaTime * 4));
                break;
        }
	}
}
