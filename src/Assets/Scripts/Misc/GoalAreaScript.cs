/*
 * Trigger volume that decides when a ball scores; the rules depend on GoalType. Net scores a ball
 * that stays idle inside for more than 2 seconds, or one that leaves it moving inward. Field and
 * hoop goals work in pairs. The first zone (Field1/Hoop1) starts a countdown when the ball passes
 * in the scoring direction, and its Update copies the remaining time into its partner's
 * MatchedTimer. The partner (Field2/Hoop2) scores when the ball leaves it while that time is still
 * positive. Scoring marks the Ball and credits the team opposite IsHomeTeam.
 */
using UnityEngine;
using System.Collections;

public class GoalAreaScript : MonoBehaviour {
	public enum GoalTypes {
		Undefined,
		Net,
		Field1,
		Field2,
		Hoop1,
		Hoop2,
		Dunk
	}

	
	/// <summary>
	/// Time windows for the ball to pass from the first zone to the second.
	/// </summary>
	const float MAX_TIME_LIMIT_HOOP = 0.3f;
	const float MAX_TIME_LIMIT_FIELD_GOAL = 0.8f;
	float timer;
	BoxCollider boxCollider;
	public float IdleCheck;
	public GoalTypes GoalType;
	public GoalAreaScript MatchedGoalScript;
	public GoalScript GoalScript;
	public bool WasTriggered;
	public float MatchedTimer;
	bool isReady;
	public bool IsHomeTeam;

	public bool IsReady {
		get {
			return isReady;
		}
	}

	void scoreBall(BallSpriteScript script) {
		script.Ball.WasScored = true;
		// The goal belongs to IsHomeTeam, so a ball scored here counts for the other side.
		script.Ball.HomeTeamScore = !IsHomeTeam;
		script.Ball.GoalType = this.GoalType;
		IdleCheck = 0;
	}

	void resetTimer() {
		this.WasTriggered = true;
		if (GoalType == GoalTypes.Hoop1 || GoalType == GoalTypes.Hoop2) { 
			timer = MAX_TIME_LIMIT_HOOP;
		} else {
			timer = MAX_TIME_LIMIT_FIELD_GOAL;
		}
	}

	public void ClearTimer() {
		// Ends the first zone's window after its partner scores.
		this.WasTriggered = false;
		timer = 0;
		// for hoop2, retrigger hoop1 since it detects the goal in the other direction
		if (MatchedGoalScript != null && GoalType == GoalTypes.Hoop2) {
			MatchedGoalScript.SetTrigger(true);
		}
	}
	
	public void SetTrigger(bool active) {
		if (!IsReady) {
			// Before Start has assigned boxCollider, the change waits until after the next fixed
			// update.
			StartCoroutine (active? SetTriggerTrue() : SetTriggerFalse ());
		} else {
			boxCollider.isTrigger = active;
		}
	}

	IEnumerator SetTriggerTrue() {
		yield return new WaitForFixedUpdate();
		boxCollider.isTrigger = true;
	}

	IEnumerator SetTriggerFalse() {
		yield return new WaitForFixedUpdate();
		boxCollider.isTrigger = false;
	}

	// Use this for initialization
	void Start () {
		boxCollider = GetComponent<BoxCollider>();
		isReady = true;
	}
	
	// Update is called once per frame
	void Update () {
		// Only first zones count down, and they push the value into the partner every frame, so
		// MatchedGoalScript must be set on them.
		switch (GoalType) {
			case GoalTypes.Field1:
			case GoalTypes.Hoop1:
				if (timer > 0) {
					timer -= Time.deltaTime;
				}
				MatchedGoalScript.MatchedTimer = timer;
				break;
		}

		// Idle time only builds up during play.
		if (GameGlobal.SceneScript.GameState != SceneScript.GameStates.Playing) {
			IdleCheck = 0;
		}
	}

	void OnTriggerEnter(Collider other) {
	}
	
	void OnTriggerStay(Collider other) {
		switch (GoalType) {
			case GoalTypes.Net:
				if (other.gameObject.tag == "Ball") {
					var script = other.gameObject.GetComponent<BallSpriteScript>();
					if (!script.Ball.Scorable) {
						return;
					}
					if (!script.Ball.WasScored && script.Ball.IsIdle) {
						// IdleCheck is kept per goal area, not per ball, and it grows by frame
						// time on each stay callback.
						if (IdleCheck > 2f) {
							scoreBall(script);
						} else {
							IdleCheck += Time.deltaTime;
						}
					}
				}
				break;
			case GoalTypes.Field1:
				// Home-side zones ignore a ball moving toward +x and away-side zones ignore one
				// moving toward -x; each stay frame in the right direction refills the timer.
				if (IsHomeTeam) {
					if (other.gameObject.GetComponent<Rigidbody>().velocity.x > 0) {
						return;
					}
				} else {
					if (other.gameObject.GetComponent<Rigidbody>().velocity.x < 0) {
						return;
					}
				}
				resetTimer ();
				break;
			case GoalTypes.Hoop1:
				// Only a ball that is level or falling starts the hoop window.
				if (other.gameObject.GetComponent<Rigidbody>().velocity.y > 0) {
					return;
				}
				resetTimer ();
				break;
		}
	}
	
	void OnTriggerExit(Collider other) {
		if (other.gameObject.tag == "Ball") {
			var script = other.gameObject.GetComponent<BallSpriteScript>();
			if(!script.Ball.Scorable) {
				return;
			}
			// Field1 and Hoop1 only refill their timer on exit and return without scoring.
			// Undefined and Dunk have no case, so any scorable, unscored ball leaving them is
			// scored.
			if (!script.Ball.WasScored) {
				switch (GoalType) {
					case GoalTypes.Net:
						if (IsHomeTeam) {
							if (other.gameObject.GetComponent<Rigidbody>().velocity.x > 0) {
								return;
							}
						} else {
							if (other.gameObject.GetComponent<Rigidbody>().velocity.x < 0) {
								return;
							}
						}
						break;
					case GoalTypes.Field1:
						if (IsHomeTeam) {
							if (other.gameObject.GetComponent<Rigidbody>().velocity.x > 0) {
								return;
							}
						} else {
							if (other.gameObject.GetComponent<Rigidbody>().velocity.x < 0) {
								return;
							}
						}
						resetTimer();
						return;
					case GoalTypes.Field2:
						// Example: Field1 sets 0.8 s when the ball passes. If the ball leaves
						// Field2 0.5 s later, MatchedTimer is about 0.3 and it scores; after 0.9 s
						// it is no longer positive and nothing happens.
						if (MatchedTimer <= 0) {
							return;
						}
						if (IsHomeTeam) {
							if (other.gameObject.GetComponent<Rigidbody>().velocity.x > 0) {
								return;
							}
						} else {
							if (other.gameObject.GetComponent<Rigidbody>().velocity.x < 0) {
								return;
							}
						}
						MatchedGoalScript.ClearTimer();
						break;
					case GoalTypes.Hoop1:
						if (other.gameObject.GetComponent<Rigidbody>().velocity.y > 0) {
							return;
						}
						resetTimer();
						return;
					case GoalTypes.Hoop2:
						if (MatchedTimer <= 0) {
							return;
						}
						if (other.gameObject.GetComponent<Rigidbody>().velocity.y > 0) {
							return;
						}
						MatchedGoalScript.ClearTimer();
						//swish anim
						this.GoalScript.Swish();
						break;
				}
				scoreBall(script);
				return;
			}
		}
	}
}
