/*
 * Holds the tuning values for one Player subclass. Most members are fixed numbers. QuickShotPower
 * comes from the charge and is clamped, QuickShotSpin flips sign with IsHomeTeam, and AttackTime
 * and AttackAnimationTime are fractions of TimeoutAfterAttack. QuickShotVector and
 * ChargeShotVector multiply the two powers by fixed direction factors. GetBallHandlingPosition
 * maps animation frames to ball offsets, with the x part mirrored by flipX. This class does not
 * override the ball rotation.
 */
using UnityEngine;

public class FootballPlayer : Player
{
	public override Player.PlayerTypes Type
	{
		get
		{
			return Player.PlayerTypes.Eggman;
		}
	}
	
	public override float MovementForce
	{
		get
		{
			return 5.6f;
		}
	}

	public override float SlowestMovementTimeUntilTick
	{
		get
		{
			return 0.08f;
		}
	}

	public override float FastestMovementTimeUntilTick
	{
		get
		{
			return 0.11f;
		}
	}

	public override float MovementTimeUntilTickDecreaseAmount
	{
		get
		{
			return 0.0009f;
		}
	}

	public override float MovementTimeUntilTickIncreaseAmount
	{
		get
		{
			return 0.004f;
		}
	}

	public override float MaxSpeed
	{
		get
		{
			return 2.1f;
		}
	}

	public override float Mass
	{
		get
		{
			return 102f;
		}
	}

	public override float QuickShotPower
	{
		get
		{
			// Clamps 40 times the charge into the range 16.9 to 18.6. A charge of 0.4 gives 16,
			// which is raised to 16.9. A charge of 0.45 gives 18. Any charge of about 0.465 or
			// more is capped at 18.6.
			return Mathf.Max(16.9f, Mathf.Min(18.6f, 40f * this.GetShotChargePercent()));
		}
	}

	public override float ChargeShotPower
	{
		get
		{
			return 20.9f;
		}
	}

	public override Vector3 QuickShotSpin
	{
		get
		{
			// The spin is about z, with opposite signs for the two teams.
			if (this.IsHomeTeam)
			{
				return new Vector3(0f, 0f, 50f);
			}
			return new Vector3(0f, 0f, -50f);
		}
	}

	public override Vector3 ChargeShotSpin
	{
		get
		{
			return new Vector3(-20f, 0f, 0f);
		}
	}

	public override float SlamX
	{
		get
		{
			return 6.2f;
		}
	}

	private Vector2 slamBall = new Vector2(0.44f, 0.06f);
	
	public override Vector3 SlamBallPosition
	{
		get
		{
			return slamBall;
		}
	}

	private Vector2 slamBallPos2 = new Vector2(0.1f, -0.34f);
	
	public override Vector3 SlamBallPosition2
	{
		get
		{
			return slamBallPos2;
		}
	}

	private Vector2 slamBallPos3 = new Vector2(0.4f, 0.5f);
	
	public override Vector3 SlamBallPosition3
	{
		get
		{
			return slamBallPos3;
		}
	}

	public override float SlamDunkButtonMin
	{
		get
		{
			return -1.9f;
		}
	}

	public override float SlamDunkButtonMax
	{
		get
		{
			return -0.4f;
		}
	}

	public override int MaxHitPoints
	{
		get
		{
			return 5;
		}
	}
	
	public override float Height
	{
		get
		{
			return 0.45f;
		}
	}

	public override float Width
	{
		get
		{
			return 0.5f;
		}
	}

	public override float StunTimerAmount
	{
		get
		{
			return 0.5f;
		}
	}

	public override float TurboBoostAmount
	{
		get
		{
			return 2f;
		}
	}

	public override int StaminaRechargeTime
	{
		get
		{
			return 55;
		}
	}

	public override float TurboBoostDecay
	{
		get
		{
			return 5f;
		}
	}

	public override bool SpecialKoAttack
	{
		get
		{
			return true;
		}
	}

	public override float ChargeShotTime
	{
		get
		{
			return 0.84f;
		}
	}

	/// <summary>
	/// Both times follow TimeoutAfterAttack: 0.78 × 0.4 = 0.312 here and 0.78 × 0.8 = 0.624 below.
	/// Changing that timeout rescales both.
	/// </summary>
	public override float AttackTime()
	{
		return this.TimeoutAfterAttack * 0.4f;
	}

	public override float AttackAnimationTime()
	{
		return this.TimeoutAfterAttack * 0.8f;
	}

	public override Player.FightBallActions StealBallAction
	{
		get
		{
			return Player.FightBallActions.Loose;
		}
	}

	public override Player.FightPlayerActions StealPlayerAction
	{
		get
		{
			return Player.FightPlayerActions.Knockdown;
		}
	}

	public override float FightPlayerBoost
	{
		get
		{
			return 1f;
		}
	}

	public override float FightPlayerJump
	{
		get
		{
			return 11000f;
		}
	}

	public override float BallReleaseHeightQuickShot
	{
		get
		{
			return 0.31f;
		}
	}

	public override int AttacksInSet
	{
		get
		{
			return 1;
		}
	}

	public override float TimeoutAfterAttack
	{
		get
		{
			return 0.78f;
		}
	}

	public override float TimeoutAfterAttackSet
	{
		get
		{
			// With one attack per set, the pause after a set is the same 0.78 as after a single
			// attack.
			return this.TimeoutAfterAttack;
		}
	}

	public override bool FrozenDuringAttackTimeout
	{
		get
		{
			return true;
		}
	}

	public override float WhiffPenalty
	{
		get
		{
			return 0.4f;
		}
	}

	public override Vector3 AttackBoxSize
	{
		get
		{
			return new Vector3(1.4f, 0.75f, 1.1f);
		}
	}

	public override Vector3 AttackBoxPosition
	{
		get
		{
			return new Vector3(0f, 0f, 0.4f);
		}
	}

	public override Vector2 QuickShotVector()
	{
		// The quick shot leans mostly along x. At the capped power of 18.6 it gives (15.81, 8.37).
		float x = this.QuickShotPower * 0.85f;
		float y = this.QuickShotPower * 0.45f;
		return new Vector2(x, y);
	}

	public override Vector2 ChargeShotVector()
	{
		// The charge shot leans mostly along y. The fixed power of 20.9 gives (7.315, 19.855).
		float x = this.ChargeShotPower * 0.35f;
		float y = this.ChargeShotPower * 0.95f;
		return new Vector2(x, y);
	}

	public override float BallLocationX
	{
		get
		{
			return 0.1f;
		}
	}

	public override float BallLocationY
	{
		get
		{
			return -0.38f;
		}
	}

	public override Vector3 GetBallHandlingPosition(int frame, int flipX)
	{
		// Frames 97 to 99 reuse frame 83's offset, and any frame not listed returns Vector3.zero.
		switch (frame)
		{
		case 49:
		case 65:
			return new Vector3(-0.1f * flipX, 0f, 0.1f);
		case 50:
		case 66:
			return new Vector3(0f, 0f, 0.1f);
		case 51:
		case 67:
			return new Vector3(0.1f * flipX, 0f, 0.1f);
		case 81:
		case 113:
			return new Vector3(-0.1f * flipX, 0f, 0.1f);
		case 82:
			return new Vector3(-0.3f * flipX, 0f, 0.3f);
		case 83:
			return new Vector3(0.2f * flipX, 0f, 0.1f);
		case 97:
		case 98:
		case 99:
			return new Vector3(0.2f * flipX, 0f, 0.1f);
		case 193:
		case 194:
		case 195:
			return new Vector3(0.2f * flipX, 0f, 0.36f);
		}
		return Vector3.zero;
	}
}
