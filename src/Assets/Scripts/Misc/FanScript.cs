/*
 * Animates one crowd fan. Each Update it builds a sprite name from the fan type or backer, facing,
 * mood code and frame, then loads it through GameResources. The mood comes from
 * Fans.ExcitementLevel only when UpdateEmotion is called. StartWave overrides the mood cycle for
 * one wave, and a paused scene freezes the animation. FaceBall picks the facing, either through
 * left/right sprite names or by mirroring the scale.
 */
using UnityEngine;

public class FanScript : MonoBehaviour {
	public int Type;
	public GameObject GameObject;
	public SpriteRenderer SpriteRenderer;
	public SceneScript SceneScript;

	public int Row;
	public int Seat;

	public Fans.BackerFans BackerFan { get; internal set; }
	public bool HasLeftRight = false;

	float animationTimer = 0;
	float animationSpeed = 0;
	bool isWaving = false;
	bool faceLeft = true;

	Fans.ExcitementLevels excitementLevel = Fans.ExcitementLevels.Calm;
	Clock flipClock = new Clock();

	public void FaceBall(Vector3 position) {
		// Angle in degrees on the XZ plane; below -90 means the position lies toward both negative
		// x and negative z, and every other angle faces right.
		var angle = Mathf.Atan2 (position.z - transform.position.z, position.x - transform.position.x) * 180 / Mathf.PI;
		if (angle < -90) {
			faceLeft = true;
		} else {
			faceLeft = false;
		}
		if (!HasLeftRight) {
			if (faceLeft) {
				// Fans without directional sprites mirror through a negative x scale, using the z
				// scale as the magnitude.
				transform.localScale = new Vector3 (-transform.localScale.z, transform.localScale.z, transform.localScale.z);
			} else {
				transform.localScale = new Vector3 (transform.localScale.z, transform.localScale.z, transform.localScale.z);
			}
		}
	}

	public void StartWave() {
		isWaving = true;
		animationTimer = 0;
		animationSpeed = 7f;
	}

	// Use this for initialization
	void Start () {
		// A random phase and speed keep fans out of step with each other.
		animationTimer = Random.Range (0f, 5f);
		animationSpeed = Random.Range (0.8f, 2);
	}
	
	// Update is called once per frame
	void Update () {
		if (this.SceneScript != null && this.SceneScript.Paused) {
			return;
		}
		float spdMultip = 1f;
		char code = 'e';
		if (!isWaving) {
			switch (excitementLevel) {
			case Fans.ExcitementLevels.Angry:
				spdMultip = 3f;
				code = 'a';
				break;
			case Fans.ExcitementLevels.Bored:
				spdMultip = 0.5f;
				code = 'b';
				break;
			case Fans.ExcitementLevels.Calm:
				code = 'e';
				break;
			case Fans.ExcitementLevels.Excited:
				code = 'e';
				spdMultip = 3f;
				break;
			case Fans.ExcitementLevels.Bonkers:
				code = 'e';
				spdMultip = 5f;
				// Bonkers fans flip horizontally at random intervals of 0.7 to 2 seconds.
				flipClock.Update(Time.deltaTime);
				if (flipClock.Ticks > 0) {
					transform.localScale = new Vector3 (-transform.localScale.x, transform.localScale.z, transform.localScale.z);
					flipClock.Reset();
					flipClock.TimeUntilTick = UnityEngine.Random.Range(0.7f, 2f);
				}
				break;
			}
		}
		// Timer units pass at animationSpeed times the mood multiplier per second.
		animationTimer += Time.deltaTime * animationSpeed * spdMultip;
		var intTimer = (int)animationTimer;
		var frame = 1;
		if (isWaving) {
			code = 'w';
			// The wave runs on an 11-unit cycle: frame 2 for units 3 to 6, and at unit 10 it ends
			// and restores a random idle phase. At speed 7 this is about 10/7 ≈ 1.4 s.
			switch (intTimer % 11) {
			case 3:
			case 4:
			case 5:
			case 6:
				frame = 2;
				break;
			case 10: 
				isWaving = false;
				animationTimer = Random.Range (0f, 5f);
				animationSpeed = Random.Range (0.8f, 2);
				break;
			}
		} else {
			// Idle 5-unit cycle shows frames 1,1,2,1,2.
			switch (intTimer % 5) {
			case 2:
			case 4:
				frame = 2;
				break;
			}
		}

		string leftright = string.Empty;
		if (HasLeftRight) {
			if (faceLeft) {
				leftright = "left_";
			} else {
				leftright ="right_";
			}
		}

		// Example: Type 3, facing left with directional sprites, Angry, frame 2 gives
		// "fan3_left_a2"; without directional sprites, Calm frame 1 gives "fan3_e1". Backer fans
		// use the enum name as the prefix.
		if (BackerFan == Fans.BackerFans.NONE) {
			SpriteRenderer.sprite = GameResources.GetSprite (string.Format ("fan{0}_{1}{2}{3}", Type, leftright, code, frame));
		} else {
			SpriteRenderer.sprite = GameResources.GetSprite (string.Format ("{0}_{1}{2}{3}", BackerFan, leftright, code, frame));
		}
	}

	internal void UpdateEmotion() {
		excitementLevel = Fans.ExcitementLevel;
	}

	internal void Destroy() {
		Destroy (gameObject);
	}
}
