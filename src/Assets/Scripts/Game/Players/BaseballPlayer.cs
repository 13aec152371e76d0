/*
 * Holds the tuning values for one Player subclass: movement timing, mass, shot power and
 * direction, attack timing and hitbox size, and where the ball sits on each animation frame. Most
 * members return fixed numbers. QuickShotPower, QuickShotVector and ShotGoof are worked out from
 * GetShotChargePercent, so they change while a shot charges. GetBallHandlingPosition maps frame
 * numbers to ball offsets, with the x part mirrored by flipX. GetBallHandlingRotation adds spin to
 * the inherited ballHandlingRotation field on some frames, so what it returns depends on earlier
 * calls.
 */
using UnityEngine;

public class BaseballPlayer : Player
{
	public override Player.PlayerTypes Type
	{
		get
		{
			return Player.PlayerTypes.Batsman;
		}
	}
	
	public override float MovementForce
	{
		get
		{
			return 5f;
		}
	}

	public override float SlowestMovementTimeUntilTick
	{
		get
		{
			return 0.06f;
		}
	}

	public override float FastestMovementTimeUntilTick
	{
		get
		{
			return 0.055f;
		}
	}

	public override float MovementTimeUntilTickDecreaseAmount
	{
		get
		{
			return 0.001f;
		}
	}

	public override float MovementTimeUntilTickIncreaseAmount
	{
		get
		{
			return 0.003f;
		}
	}

	public override float MaxSpeed
	{
		get
		{
			return 2f;
		}
	}

	public override float Mass
	{
		get
		{
			return 88f;
		}
	}

	public override float QuickShotPower
	{
		get
		{
			// Clamps 35 times the charge into the range 20 to 24. A charge of 0.5 gives 17.5,
			// which is raised to 20. A charge of 0.6 gives 21. Any charge above about 0.686 is
			// capped at 24.
			return Mathf.Max(20f, Mathf.Min(24f, 35f * this.GetShotChargePercent()));
		}
	}

	public override float ChargeShotPower
	{
		get
		{
			return 20.2f;
		}
	}

	public override Vector3 QuickShotSpin
	{
		get
		{
			return new Vector3(-500f, 0f, 0f);
		}
	}

	public override Vector3 ChargeShotSpin
	{
		get
		{
			return new Vector3(500f, 0f, 0f);
		}
	}

	public override float SlamX
	{
		get
		{
			return 5f;
		}
	}

	/// <summary>
	/// The field is a Vector2 but the property returns a Vector3, so the implicit conversion gives
	/// it z = 0. The same holds for the other two slam positions.
	/// </summary>
	private Vector2 slamBall = new Vector2(0.4f, -0.08f);
	
	public override Vector3 SlamBallPosition
	{
		get
		{
			return slamBall;
		}
	}

	private Vector2 slamBallPos2 = new Vector2(0.06f, -0.2f);
	
	public override Vector3 SlamBallPosition2
	{
		get
		{
			return slamBallPos2;
		}
	}

	private Vector2 slamBallPos3 = new Vector2(0.6f, 0.4f);
	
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
			return -2.1f;
		}
	}

	public override float SlamDunkButtonMax
	{
		get
		{
			return -0.8f;
		}
	}

	public override float SlamDunkScriptJump
	{
		get
		{
			return 5.2f;
		}
	}

	public override int MaxHitPoints
	{
		get
		{
			return 3;
		}
	}
	
	public override int AttackPoints
	{
		get
		{
			return 2;
		}
	}

	public override float Height
	{
		get
		{
			return 0.43f;
		}
	}

	public override float Width
	{
		get
		{
			return 0.39f;
		}
	}

	public override float TurboBoostAmount
	{
		get
		{
			return 1.4f;
		}
	}

	public override int StaminaRechargeTime
	{
		get
		{
			return 120;
		}
	}

	public override float TurboBoostDecay
	{
		get
		{
			return 2.4f;
		}
	}

	public override bool SpecialChargeShot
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
			return 0.62f;
		}
	}
	
	public override bool WeaponizedChargeShot
	{
		get
		{
			return true;
		}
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
			return Player.FightPlayerActions.Stun;
		}
	}

	public override float FightPlayerBoost
	{
		get
		{
			return 0.4f;
		}
	}

	public override int AttacksInSet
	{
		get
		{
			return 3;
		}
	}

	public override float TimeoutAfterAttack
	{
		get
		{
			return 0.2f;
		}
	}

	public override float TimeoutAfterAttackSet
	{
		get
		{
			return 0.8f;
		}
	}

	public override bool FrozenDuringAttackTimeout
	{
		get
		{
			return false;
		}
	}

	public override Vector3 AttackBoxSize
	{
		get
		{
			return new Vector3(1f, 0.8f, 0.7f);
		}
	}

	public override Vector3 AttackBoxPosition
	{
		get
		{
			return new Vector3(0f, 0.2f, 0.35f);
		}
	}

	public override float BallReleaseHeightQuickShot
	{
		get
		{
			return 0.3f;
		}
	}

	public override Vector2 QuickShotVector()
	{
		// As the charge rises, x shrinks and y grows, so the shot turns steeper as well as
		// stronger. At charge 0 the power is 20 and the vector is (8, 16). At charge 1 the power
		// is 24 and the vector is (5.76, 21.6). The charge is read again here and also inside
		// QuickShotPower.
		float x = this.QuickShotPower * (0.4f - this.GetShotChargePercent() * 0.16f);
		float y = this.QuickShotPower * (0.8f + this.GetShotChargePercent() * 0.1f);
		return new Vector2(x, y);
	}

	public override Vector2 ChargeShotVector()
	{
		// With the fixed power of 20.2 this gives (18.18, 6.06), mostly along x, unlike the quick
		// shot.
		float x = this.ChargeShotPower * 0.9f;
		float y = this.ChargeShotPower * 0.3f;
		return new Vector2(x, y);
	}

	public override float ShotGoof()
	{
		float shotChargePercent = this.GetShotChargePercent();
		// The error grows with the charge. At charge 0 it is always 0, and at charge 1 it can
		// reach plus or minus 13.5 once multiplied by 1.5.
		float goof = Random.Range(-9f, 9f) * shotChargePercent;
		return goof * 1.5f;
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
		// offsetX stays 0, so frames 81 to 90 move the ball only in z. Over frames 83 to 90 it
		// rises to 0.46 at frame 87 and then comes back down. Any frame not listed returns
		// Vector3.zero.
		float offsetX = 0f;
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
		case 82:
			return new Vector3(offsetX * flipX, 0f, 0.1f);
		case 83:
			return new Vector3(offsetX * flipX, 0f, 0.24f);
		case 84:
			return new Vector3(offsetX * flipX, 0f, 0.34f);
		case 85:
			return new Vector3(offsetX * flipX, 0f, 0.4f);
		case 86:
			return new Vector3(offsetX * flipX, 0f, 0.44f);
		case 87:
			return new Vector3(offsetX * flipX, 0f, 0.46f);
		case 88:
			return new Vector3(offsetX * flipX, 0f, 0.44f);
		case 89:
			return new Vector3(offsetX * flipX, 0f, 0.4f);
		case 90:
			return new Vector3(offsetX * flipX, 0f, 0.34f);
		case 97:
		case 98:
		case 99:
		case 100:
		case 101:
		case 102:
		case 103:
			return new Vector3(-0.2f * flipX, 0f, 0.1f);
		case 129:
			return new Vector3(0.2f * flipX, 0f, 0.04f);
		case 130:
		case 131:
			return new Vector3(-0.02f * flipX, 0f, 0.62f);
		case 193:
		case 194:
		case 195:
			return new Vector3(0.2f * flipX, 0f, 0.3f);
		case 241:
			return new Vector3(-0.26f * flipX, 0f, 0.12f);
		case 242:
			return new Vector3(-0.26f * flipX, 0f, 0.26f);
		case 243:
			return new Vector3(-0.26f * flipX, 0f, 0.32f);
		case 244:
			return new Vector3(-0.26f * flipX, 0f, 0.34f);
		case 245:
			return new Vector3(-0.26f * flipX, 0f, 0.3f);
		case 246:
			return new Vector3(-0.26f * flipX, 0f, 0.16f);
		}
		return Vector3.zero;
	}

	public override Vector3 GetBallHandlingRotation(int frame, int flipX)
	{
		float spinX = 0f;
		float spinY = 0f;
		float spinZ = 0f;
		bool keepRotation = true;
		// Only frames 242 to 246 change the rotation. Frame 241 has a position entry but no spin.
		// flipX is not used here.
		switch (frame)
		{
		case 242:
		case 243:
		case 244:
		case 245:
		case 246:
			keepRotation = false;
			// The -400 is per second times deltaTime, so the spin rate does not depend on the
			// frame rate. At 60 fps each call takes away about 6.67.
			spinX = -400f * Time.deltaTime;
			break;
		}
		if (keepRotation)
		{
			return this.ballHandlingRotation;
		}
		// The new spin is added to the stored rotation and nothing here resets it, so the angle
		// keeps adding up over the spinning frames.
		this.ballHandlingRotation = new Vector3(this.ballHandlingRotation.x + spinX, this.ballHandlingRotation.y + spinY, this.ballHandlingRotation.z + spinZ);
		return this.ballHandlingRotation;
	}
}
