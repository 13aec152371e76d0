/*
 * Sets up the Rollergirl player type with fixed tuning values. Unlike the other types, its shot
 * powers do not depend on the charge. Ball placement is looked up per frame, with x mirrored by
 * flipX. RestoreFriction assigns the skates material every time it is called, with no name check
 * first.
 */
using UnityEngine;

public class RollerDerby : Player {
			
	/// <summary>
	/// The second offset has y = 0, and like the others it becomes a Vector3 with z = 0.
	/// </summary>
	private Vector2 slamBallPos = new Vector2(0.54f, 0.32f);
	private Vector2 slamBallPos2 = new Vector2(-0.2f, 0);
	private Vector2 slamBallPos3 = new Vector2(0.6f, 0.28f);
	
	public override PlayerTypes Type { get { return Player.PlayerTypes.Rollergirl; } }
	public override float MovementForce { get { return 3.6f; } }
	public override float SlowestMovementTimeUntilTick { get { return 0.08f; } }
	public override float FastestMovementTimeUntilTick { get { return 0.056f; } }
	public override float MovementTimeUntilTickDecreaseAmount { get { return 0.014f; } }
	public override float MovementTimeUntilTickIncreaseAmount { get { return 0.0009f; } }
	
	public override float MaxSpeed { get { return 2.04f; } }
	public override float Mass { get { return 65.0f;  } }
	
	public override float QuickShotPower { 
		get {
			// Fixed quick shot power with no charge scaling.
			return 17.6f;
		}
	}
	
	public override float ChargeShotPower { 
		get {
			return 19.4f;
		}
	}
	
	public override Vector3 QuickShotSpin { 
		get {
			// The quick and charge spins turn around the x axis in opposite directions, +40 and
			// −60.
			return new Vector3(40.0f, 0.0f, 0.0f);
		}
	}
	
	public override Vector3 ChargeShotSpin { 
		get {
			return new Vector3(-60.0f, 0.0f, 0.0f);
		}
	}
	
	public override float SlamX { get { return 6.4f; } }
	public override Vector3 SlamBallPosition { get { return slamBallPos; } }
	public override Vector3 SlamBallPosition2 { get { return slamBallPos2; } }
	public override Vector3 SlamBallPosition3 { get { return slamBallPos3; } }
	public override float SlamDunkButtonMin { get { return -1.6f; } }
	/// <summary>
	/// Both bounds are negative, a range of −1.6 to −0.4.
	/// </summary>
	public override float SlamDunkButtonMax { get { return -0.4f; } }
	
	public override int MaxHitPoints { get { return 3; } }
	public override int AttackPoints { get { return 3; } }
	
	public override float Height { get { return 0.41f; } }
	public override float Width { get { return 0.42f; } }
	
	public override float KnockdownTimerAmount { get { return 1.4f; } }
	
	public override float TurboBoostAmount { get { return 0.88f; } }
	public override int StaminaRechargeTime { get { return 94; } }
	public override float TurboBoostDecay { get { return 2.8f;}}
	public override bool SpecialMoveWhileShooting { get { return true; } }
	
	public override float ChargeShotTime { get { return 0.36f;}}
	public override bool WeaponizedChargeShot { get { return true;}}
	
	public override FightBallActions StealBallAction { get { return Player.FightBallActions.Loose; } }
	public override FightPlayerActions StealPlayerAction { get { return Player.FightPlayerActions.Stun; } }
	public override float FightPlayerBoost { get { return 1.0f; } }
	public override float BallReleaseHeightQuickShot { get { return 0.35f; }}
	
	/// <summary>
	/// Two attacks per set with a short 0.4 timeout between them and a longer 0.84 timeout after
	/// the set.
	/// </summary>
	public override int AttacksInSet { get { return 2; }}
	public override float TimeoutAfterAttack { get { return 0.4f; }}
	public override float TimeoutAfterAttackSet { get { return 0.84f; } }
	
	/// <summary>
	/// Set to true, unlike HockeyPlayer, which returns false for this flag.
	/// </summary>
	public override bool FrozenDuringAttackTimeout { get { return true; } }
	
	public override Vector3 AttackBoxSize { get { return new Vector3(1.2f, 0.75f, 1.2f); }}
	/// <summary>
	/// The attack box sits at the player's origin, with no offset.
	/// </summary>
	public override Vector3 AttackBoxPosition { get { return new Vector3(0.0f, 0.0f, 0.0f); }}
	
	public override Vector2 QuickShotVector() {
		// Splits the power into two components: 17.6 × 0.85 = 14.96 and 17.6 × 0.45 = 7.92.
		var power1 = QuickShotPower * 0.85f;
		var power2 = QuickShotPower * 0.45f;
		
		return new Vector2(power1, power2);
	}
	
	public override Vector2 ChargeShotVector() {
		// Uses a flatter ratio than the quick shot: 19.4 × 0.9 = 17.46 and 19.4 × 0.4 = 7.76.
		var power1 = ChargeShotPower * 0.9f;
		var power2 = ChargeShotPower * 0.4f;
		
		return new Vector2(power1, power2);
	}
	
	public override float BallLocationX { get { return 0.2f; }}
	public override float BallLocationY { get { return -0.36f; }}
	public override Vector3 GetBallHandlingPosition(int frame, int flipX) {
		// Each frame has its own offset, unlike HockeyPlayer's grouped frames. Only x is mirrored
		// by flipX. Frame 131 returns the largest z of 0.42.
		switch (frame) {
			case 49:
			case 65:
				return new Vector3(-0.08f * flipX, 0f, -0.06f);
			case 50:
			case 66:
				return new Vector3(-0.06f * flipX, 0f, -0.0f);
			case 51:
			case 67:
				return new Vector3(0.02f * flipX, 0f, 0.0f);
			case 81:
			case 113:
				return new Vector3(-0.06f * flipX, 0f, -0.0f);
			case 82:
			case 114:
				return new Vector3(-0.46f * flipX, 0, 0.28f);
			case 83:
				return new Vector3(-0.32f * flipX, 0, -0.02f);
			case 193:
			case 194:
				return new Vector3(-0.1f * flipX, 0f, 0.0f);
			case 101:
				return new Vector3(0.1f * flipX, 0, 0.16f);
			case 102:
				return new Vector3(-0.1f * flipX, 0, 0.4f);
			case 103:
				return new Vector3(-0.36f * flipX, 0, 0.14f);
			case 104:
				return new Vector3(-0.16f * flipX, 0, 0.00f);
			case 129:
			case 130:
				return new Vector3(-0.06f * flipX, 0f, 0f);
			case 131:
				return new Vector3(-0.28f * flipX, 0f, 0.42f);
		}
		
		// Frames not listed get no offset.
		return Vector3.zero;
	}
	
	protected override void RestoreFriction() {
		// The skates material is reassigned on every call, even when it is already in place.
		GetComponent<Collider>().material = GameResources.GetPhysicMaterial("player-skates physic material");
	}
}
