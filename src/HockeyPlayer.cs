/*
 * Sets up the Hockeyman player type by overriding Player members with fixed tuning values for
 * movement, shots, combat, stamina and size. Shot power and shot scatter both change with the shot
 * charge percent. Ball placement and rotation are looked up by frame number, and flipX mirrors the
 * x offset. The rotation adds onto the inherited ballHandlingRotation, so each result builds on
 * earlier calls. RestoreFriction puts the skates physic material back on the collider.
 */
using UnityEngine;

public class HockeyPlayer : Player {
			
	/// <summary>
	/// Three slam ball offsets returned through the SlamBallPosition properties, where each Vector2
	/// is widened to a Vector3 with z = 0.
	/// </summary>
	private Vector2 slamBallPos = new Vector2(1.1f, 0.3f);
	private Vector2 slamBallPos2 = new Vector2(-0.2f, 0.26f);
	private Vector2 slamBallPos3 = new Vector2(1.16f, -0.06f);
	
	public override PlayerTypes Type { get { return Player.PlayerTypes.Hockeyman; } }
	public override float MovementForce { get { return 3.8f; } }
	public override float SlowestMovementTimeUntilTick { get { return 0.12f; } }
	public override float FastestMovementTimeUntilTick { get { return 0.06f; } }
	public override float MovementTimeUntilTickDecreaseAmount { get { return 0.02f; } }
	public override float MovementTimeUntilTickIncreaseAmount { get { return 0.0008f; } }
	
	public override float MaxSpeed { get { return 2.05f; } }
	
	public override float Mass { get { return 90.0f;  } }
	public override float QuickShotPower { 
		get {
			// Scales the charge percent by 32 and clamps the result to 16.6–19.5. A charge of 0.5
			// gives 16, which is raised to 16.6. A charge of 0.6 gives 19.2, which is kept. A
			// charge of 0.7 gives 22.4, which is capped at 19.5.
			return Mathf.Max(16.6f, Mathf.Min(19.5f, 32f * GetShotChargePercent()));
		}
	}
	
	public override float ChargeShotPower { 
		get {
			// Stays at 21.8 however long the shot was charged. Only QuickShotPower depends on the
			// charge.
			return 21.8f;
		}
	}
	
	public override float ShotGoof() {
		
		var shotChargePercent = GetShotChargePercent();
		// The random spread shrinks as the charge grows. A charge of 0.5 gives up to ±4.4, and a
		// charge of 1 removes the scatter.
		return UnityEngine.Random.Range(-8.8f, 8.8f) * (1 - shotChargePercent);
	}
	
	public override Vector3 QuickShotSpin { 
		get {
			return new Vector3(0f, 200f, 0f);
		}
	}
	
	public override Vector3 ChargeShotSpin { 
		get {
			return new Vector3(5f, 10f, 5f);
		}
	}
	
	public override float SlamX { get { return 6.0f; } }
	public override Vector3 SlamBallPosition { get { return slamBallPos; } }
	public override Vector3 SlamBallPosition2 { get { return slamBallPos2; } }
	public override Vector3 SlamBallPosition3 { get { return slamBallPos3; } }
	public override float SlamDunkButtonMin { get { return -1f; } }
	public override float SlamDunkButtonMax { get { return 0f; } }
	
	public override int MaxHitPoints { get { return 4; } }
	public override int AttackPoints { get { return 3; } }
	
	public override float Height { get { return 0.44f; } }
	public override float Width { get { return 0.4f; } }
	
	public override float KnockdownTimerAmount { get { return 1.4f; } }
	
	public override float TurboBoostAmount { get { return 0.76f; } }
	public override float TurboBoostDecay { get { return 2.3f;}}
	public override int StaminaRechargeTime { get { return 110; } }
	public override bool SpecialTurboKO { get { return true; }}
	
	public override float ChargeShotTime { get { return 0.4f;}}
	public override bool WeaponizedChargeShot { get { return true;}}
	
	public override FightBallActions StealBallAction { get { return Player.FightBallActions.Loose; } }
	public override FightPlayerActions StealPlayerAction { get { return Player.FightPlayerActions.Stun; } }
	public override float FightPlayerBoost { get { return 0.4f; } }
	
	public override int AttacksInSet { get { return 1; }}
	public override float AttacksInStaminaBar { get { return 1.3f; }}
	public override float TimeoutAfterAttack { get { return 0.62f; }}
	public override float TimeoutAfterAttackSet { get { return 0.62f; } }
	
	public override bool FrozenDuringAttackTimeout { get { return false; }}
	
	public override Vector3 AttackBoxSize { get { return new Vector3(1.6f, 0.8f, 0.9f); }}
	public override Vector3 AttackBoxPosition { get { return new Vector3(0f, 0.2f, 0.35f); }}
	public override float BallReleaseHeightQuickShot { get { return 0.18f; } }
	
	public override Vector2 QuickShotVector() {
		// Splits the power into two components at fixed ratios. At the minimum power of 16.6 this
		// gives (12.45, 5.81).
		var power1 = QuickShotPower * 0.75f;
		var power2 = QuickShotPower * 0.35f;
		
		return new Vector2(power1, power2);
	}
	
	public override Vector2 ChargeShotVector() {
		// Uses the same 0.75/0.35 split on the fixed charge power, giving (16.35, 7.63).
		var power1 = ChargeShotPower * 0.75f;
		var power2 = ChargeShotPower * 0.35f;
		
		return new Vector2(power1, power2);
	}
	
	public override float BallLocationX { get { return 0.25f; }}
	public override float BallLocationY { get { return -0.56f; }}
	public override Vector3 GetBallHandlingPosition(int frame, int flipX) {
		// Multiplying by flipX mirrors only the x offset. Frames not listed fall through to
		// Vector3.zero.
		switch (frame) {
			case 49:
			case 50:
			case 51:
			case 65:
			case 66:
			case 67:
				return new Vector3(0.1f * flipX, 0f, 0.12f);
			case 52:
			case 53:
			case 54:
			case 68:
			case 69:
			case 70:
				return new Vector3(0.1f * flipX, 0f, 0.1f);
			case 81:
			case 82:
			// Frames 81–83, 97–99 and 113 all return the same offset.
			case 113:
				return new Vector3(0.16f * flipX, 0f, 0.1f);
			case 83:
				return new Vector3(0.16f * flipX, 0f, 0.1f);
			case 97:
			case 98:
			case 99:
				return new Vector3(0.16f * flipX, 0f, 0.1f);
			case 130:
				return new Vector3(0.1f * flipX, 0f, 0.6f);
			case 131:
				return new Vector3(-0.1f * flipX, 0f, 0.8f);
		}
		
		return Vector3.zero;
	}
	
	public override bool IsBallInFront(int frame) {
		// Only frames 49–51 and 65–67 report the ball as not in front, which matches the first
		// group in GetBallHandlingPosition.
		switch(frame) {
			case 49:
			case 50:
			case 51:
			case 65:
			case 66:
			case 67:
				return false;
		}
		
		return true;
	}
	
	public override Vector3 GetBallHandlingRotation(int frame, int flipX) {
		var rotationAmountX = 0f;
		var rotationAmountY = 0f;
		var rotationAmountZ = 0f;
		var lockRotation = true;
		
		// In the listed frames the Y angle grows at 450 per second. At 60 frames per second this
		// is about 7.5 per call. In all other frames the stored value is returned unchanged.
		switch (frame) {
			case 49:
			case 50:
			case 51:
			case 52:
			case 53:
			case 54:
			case 65:
			case 66:
			case 67:
			case 68:
			case 69:
			case 70:
				lockRotation = false;
				rotationAmountY = 450f * Time.deltaTime;
				break;
		}
		
		if (lockRotation)
			return ballHandlingRotation;
	
		// Writes the new angle back to the shared field, so the spin carries on from its last
		// value the next time a spinning frame comes.
		ballHandlingRotation = new Vector3(ballHandlingRotation.x + rotationAmountX, ballHandlingRotation.y + rotationAmountY, ballHandlingRotation.z + rotationAmountZ);
		return ballHandlingRotation;
	}
	
	protected override void RestoreFriction() {
		// Assigns the skates material only when the collider's shared material has a different
		// name.
		if(GetComponent<Collider>().sharedMaterial.name != "player-skates physic material") {
			GetComponent<Collider>().material = GameResources.GetPhysicMaterial("player-skates physic material");
		}
	}
}
