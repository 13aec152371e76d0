/*
 * Sets up the Soccerman player type. Its shot power, shot direction split and scatter all change
 * with the shot charge percent. ChargeShotPower reuses QuickShotPower, so both shots follow the
 * same clamp. Ball offsets are looked up per frame, with x mirrored by flipX. The per-frame
 * rotation adds onto the inherited ballHandlingRotation at two different speeds.
 */
using UnityEngine;

public class SoccerPlayer : Player {
			
	private Vector2 slamBallPos = new Vector2(0.6f, -0.54f);
	private Vector2 slamBallPos2 = new Vector2(0, 0.16f);
	private Vector2 slamBallPos3 = new Vector2(0.5f, -0.5f);
	
	public override PlayerTypes Type { get { return Player.PlayerTypes.Soccerman; } }
	public override float MovementForce { get { return 4.2f; } }
	public override float SlowestMovementTimeUntilTick { get { return 0.07f; } }
	public override float FastestMovementTimeUntilTick { get { return 0.04f; } }
	public override float MovementTimeUntilTickDecreaseAmount { get { return 0.005f; } }
	public override float MovementTimeUntilTickIncreaseAmount { get { return 0.0008f; } }
	
	public override float MaxSpeed { get { return 2.1f; } }
	public override float Mass { get { return 68f;  } }
	
	public override float QuickShotPower { 
		get {
			// Scales the charge by 36.4 and clamps the result to 18–21. A charge of 0.5 gives
			// 18.2. Any charge from about 0.577 upward reaches the cap of 21.
			return Mathf.Max(18f, Mathf.Min(21f, 36.4f * GetShotChargePercent()));
		}
	}
	
	public override float ChargeShotPower { 
		get {
			// Reads QuickShotPower again, so the charge shot is also clamped to 18–21 by the
			// current charge.
			return QuickShotPower;
		}
	}
	
	public override Vector2 QuickShotVector() {
		// As the charge rises the first factor falls from 0.55 to 0.35 and the second rises from
		// 0.5 to 0.72. A charge of 0 gives (9.9, 9.0) from a power of 18. A charge of 1 gives
		// (7.35, 15.12) from a power of 21.
		var power1 = QuickShotPower * (0.55f - (GetShotChargePercent() * 0.2f));
		var power2 = QuickShotPower * (0.5f + (GetShotChargePercent() * 0.22f));
		
		return new Vector2(power1, power2);
	}
	
	public override Vector2 ChargeShotVector() {
		// A fixed split that weights the second component, giving (8.61, 18.69) at a power of 21.
		var power1 = ChargeShotPower * 0.41f;
		var power2 = ChargeShotPower * 0.89f;
		
		return new Vector2(power1, power2);
	}
	
	public override float ShotGoof() {
		
		var shotChargePercent = GetShotChargePercent();
		// A charge below 0.3 uses the wider ±13 range. A charge of 0.2 gives up to ±10.4, while a
		// charge of 0.3 switches to ±9 × 0.7 = ±6.3.
		if(shotChargePercent < 0.3f)
			return UnityEngine.Random.Range(-13.0f, 13.0f) * (1 - shotChargePercent);
		else
			return UnityEngine.Random.Range(-9.0f, 9.0f) * (1 - shotChargePercent);
	}
	
	public override Vector3 QuickShotSpin { 
		get {
			return new Vector3(10f, 0f, 0f);
		}
	}
	
	public override Vector3 ChargeShotSpin { 
		get {
			return new Vector3(30f, 0f, 0f);
		}
	}
	
	public override float SlamX { get { return 7.0f; } }
	public override Vector3 SlamBallPosition { get { return slamBallPos; } }
	public override Vector3 SlamBallPosition2 { get { return slamBallPos2; } }
	public override Vector3 SlamBallPosition3 { get { return slamBallPos3; } }
	public override float SlamDunkButtonMin { get { return -1f; } }
	public override float SlamDunkButtonMax { get { return -0.2f; } }
	/// <summary>
	/// Overrides the slam dunk jump value with 5.5, which neither of the other types does.
	/// </summary>
	public override float SlamDunkScriptJump { get { return 5.5f; }}
	
	public override int MaxHitPoints { get { return 2; } }
	public override int AttackPoints { get { return 1; } }
	
	public override float FightPlayerBoost { get { return 0.6f; } }
	
	public override int AttacksInSet { get { return 1; }}
	public override float AttacksInStaminaBar { get { return 1.5f; }}
	public override float TimeoutAfterAttack { get { return 0.68f; }}
	public override float TimeoutAfterAttackSet { get { return 0.68f; } }
	
	public override float Height { get { return 0.42f; } }
	public override float Width { get { return 0.36f; } }
	
	public override float StunTimerAmount { get { return 1f; } }
	public override float KnockdownTimerAmount { get { return 1.8f; } }
	
	public override float TurboBoostAmount { get { return 0.7f; } }
	public override int StaminaRechargeTime { get { return 126; } }
	public override float TurboBoostDecay { get { return 2.8f;}}
	
	public override float ChargeShotTime { get { return 0.76f;}}
	
	public override FightBallActions StealBallAction { get { return Player.FightBallActions.Steal; } }
	public override bool SpecialSteal { get { return true; } }
	public override FightPlayerActions StealPlayerAction { get { return Player.FightPlayerActions.Stun; } }

	public override Vector3 AttackBoxSize { get { return new Vector3(1.1f, 0.8f, 0.5f); }}
	public override Vector3 AttackBoxPosition { get { return new Vector3(0f, -0.5f, 0.35f); }}
	public override float BallReleaseHeightQuickShot { get { return 0.15f; } }
	
	public override float BallLocationX { get { return 0.2f; }}
	public override float BallLocationY { get { return -0.56f; }}
	public override Vector3 GetBallHandlingPosition(int frame, int flipX) {
		// Only x is mirrored by flipX. Frame 131 has x = 0, so flipping does not change it.
		switch (frame) {
			case 49:
			case 65:
				return new Vector3(0.06f * flipX, 0f, 0.02f);	
			case 50:
			case 66:
				return new Vector3(0.06f * flipX, 0f, 0.06f);
			case 51:
			case 67:
				return new Vector3(0.06f * flipX, 0f, 0.08f);
			// Frames 81, 82, 97–99, 113 and 114 share one small offset.
			case 97:
			case 98:
			case 99:
			case 81:
			case 82:
			case 113:
			case 114:
				return new Vector3(0.04f * flipX, 0f, 0f);
			case 129:
			case 130:
				return new Vector3(0.02f * flipX, 0f, 0.02f);
			case 131:
				return new Vector3(0.0f, 0f, 0.08f);
		}
		
		return Vector3.zero;
	}
	
	public override Vector3 GetBallHandlingRotation(int frame, int flipX) {
		var rotationAmountX = 0f;
		var rotationAmountY = 0f;
		var rotationAmountZ = 0f;
		var lockRotation = true;
		
		// Frames 49–51 spin the X angle at 500 per second and frames 65–67 at 100 per second.
		// Other frames return the stored angle unchanged.
		switch (frame) {
			case 49:
			case 50:
			case 51:
				lockRotation = false;
				rotationAmountX = 500f * Time.deltaTime;
				break;
			case 65:
			case 66:
			case 67:
				lockRotation = false;
				rotationAmountX = 100f * Time.deltaTime;
				break;
		}
		
		if (lockRotation)
			return ballHandlingRotation;
	
		// Stores the accumulated angle in the inherited field, so each later call goes on from it.
		ballHandlingRotation = new Vector3(ballHandlingRotation.x + rotationAmountX, ballHandlingRotation.y + rotationAmountY, ballHandlingRotation.z + rotationAmountZ);
		return ballHandlingRotation;
	}
}
