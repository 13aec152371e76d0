/*
 * Holds the tuning values for a basketball Player subclass, plus a quick-shot power that depends
 * on distance. QuickShotPower measures the flat x/z distance from this transform to
 * TheirHoopPosition. It then takes the first power in ballPowerLookup for the held ball's type
 * whose distance limit is larger, and subtracts a random shortfall based on the charge. Start
 * calls InitBallLookups to fill that table; QuickShotPower indexes the table directly, so the
 * table must be filled before a shot. GetBallHandlingPosition also plays a floor sound once per
 * dribble, using the bounceSoundPlayed flag, and GetBallHandlingRotation builds up spin in the
 * inherited ballHandlingRotation.
 */
using UnityEngine;
using System.Collections.Generic;

public class BasketballPlayer : Player
{
	public override bool AutoAim
	{
		get
		{
			return true;
		}
	}

	public override Player.PlayerTypes Type
	{
		get
		{
			return Player.PlayerTypes.Basketman;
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
			return 0.1f;
		}
	}

	public override float FastestMovementTimeUntilTick
	{
		get
		{
			return 0.04f;
		}
	}

	public override float MovementTimeUntilTickDecreaseAmount
	{
		get
		{
			return 0.0006f;
		}
	}

	public override float MovementTimeUntilTickIncreaseAmount
	{
		get
		{
			return 0.0009f;
		}
	}

	public override float MaxSpeed
	{
		get
		{
			return 2.18f;
		}
	}

	public override float Mass
	{
		get
		{
			return 100f;
		}
	}

	/// <summary>
	/// The target point on the x/z plane. It stays at the origin until other code sets it, so
	/// distances are measured from (0, 0) until then.
	/// </summary>
	public Vector2 TheirHoopPosition = Vector2.zero;

	public override float QuickShotPower
	{
		get
		{
			float distanceToHoop;
			float chargePercent;
			float powerShortfall;
			// Only the transform's x and z are used, so height has no effect on the distance.
			distanceToHoop = Vector2.Distance(new Vector2(base.transform.position.x, base.transform.position.z), TheirHoopPosition);
			if (this.HasBall)
			{
				// The keys are shot powers and the values are the largest distance each power
				// covers. Entries go in from 60 upward with rising distances, so the first limit
				// above the distance picks the weakest band that reaches. For a Basket ball at
				// distance 0.5: 0.0732 fails, 0.286 fails, and 0.601 passes, so the power is 160.
				foreach (int power in this.ballPowerLookup[this.Ball.Type].Keys)
				{
					if (distanceToHoop < this.ballPowerLookup[this.Ball.Type][power])
					{
						chargePercent = this.GetShotChargePercent();
						powerShortfall = 0f;
						// Below 70% charge the random shortfall has a wider range. For example, at
						// charge 0.5 it is Range(-5, 45) × 0.5, between -2.5 and 22.5, so a 160
						// shot lands between 137.5 and 162.5. A negative draw pushes the power
						// above its band.
						if (chargePercent < 0.7f)
						{
							powerShortfall = Mathf.Min(UnityEngine.Random.Range(-5f, 45f) * chargePercent, 100f);
						}
						else
						{
							powerShortfall = Mathf.Min(UnityEngine.Random.Range(-5f, 20f) * chargePercent, 100f);
						}
						// The shot power never drops below 60, however large the shortfall.
						return Mathf.Max(60f, power - powerShortfall);
					}
				}
				// 370 is used when the distance is beyond every limit for this ball type. A
				// Credits ball never gets here, because its only limit is float.MaxValue.
				return 370f;
			}
			// Without a ball the power is a flat 60, and the distance worked out above is not
			// used.
			return 60f;
		}
	}

	private bool bounceSoundPlayed = false;

	/// <summary>
	/// Maps ball type to a table of shot power against the greatest distance that power is chosen
	/// for. InitBallLookups fills it.
	/// </summary>
	private Dictionary<Ball.Types, Dictionary<int, float>> ballPowerLookup = new Dictionary<Ball.Types, Dictionary<int, float>>();

	public void InitBallLookups()
	{
		// Returns early once the table is filled, so a second call does not hit Dictionary.Add
		// with duplicate keys, which would throw.
		if (this.ballPowerLookup.Count > 0)
		{
			return;
		}
		this.ballPowerLookup = new Dictionary<Ball.Types, Dictionary<int, float>>();
		this.ballPowerLookup.Add(Ball.Types.Credits, new Dictionary<int, float>());
		this.ballPowerLookup[Ball.Types.Credits].Add(300, float.MaxValue);
		this.ballPowerLookup.Add(Ball.Types.Base, new Dictionary<int, float>());
		this.ballPowerLookup[Ball.Types.Base].Add(60, 0.132f);
		this.ballPowerLookup[Ball.Types.Base].Add(110, 0.381f);
		this.ballPowerLookup[Ball.Types.Base].Add(160, 0.741f);
		this.ballPowerLookup[Ball.Types.Base].Add(210, 1.24f);
		this.ballPowerLookup[Ball.Types.Base].Add(260, 1.84f);
		this.ballPowerLookup[Ball.Types.Base].Add(310, 2.59f);
		this.ballPowerLookup[Ball.Types.Base].Add(360, 3.37f);
		this.ballPowerLookup.Add(Ball.Types.Basket, new Dictionary<int, float>());
		this.ballPowerLookup[Ball.Types.Basket].Add(60, 0.0732f);
		this.ballPowerLookup[Ball.Types.Basket].Add(110, 0.286f);
		this.ballPowerLookup[Ball.Types.Basket].Add(160, 0.601f);
		this.ballPowerLookup[Ball.Types.Basket].Add(210, 1.024f);
		this.ballPowerLookup[Ball.Types.Basket].Add(260, 1.52f);
		this.ballPowerLookup[Ball.Types.Basket].Add(310, 2.178f);
		this.ballPowerLookup[Ball.Types.Basket].Add(360, 3f);
		this.ballPowerLookup.Add(Ball.Types.Bowling, new Dictionary<int, float>());
		this.ballPowerLookup[Ball.Types.Bowling].Add(60, 0.066f);
		this.ballPowerLookup[Ball.Types.Bowling].Add(110, 0.264f);
		this.ballPowerLookup[Ball.Types.Bowling].Add(160, 0.554f);
		this.ballPowerLookup[Ball.Types.Bowling].Add(210, 0.969f);
		this.ballPowerLookup[Ball.Types.Bowling].Add(260, 1.445f);
		this.ballPowerLookup[Ball.Types.Bowling].Add(310, 2.061f);
		this.ballPowerLookup[Ball.Types.Bowling].Add(360, 3f);
		this.ballPowerLookup.Add(Ball.Types.Foot, new Dictionary<int, float>());
		this.ballPowerLookup[Ball.Types.Foot].Add(60, 0.078f);
		this.ballPowerLookup[Ball.Types.Foot].Add(110, 0.305f);
		this.ballPowerLookup[Ball.Types.Foot].Add(160, 0.61f);
		this.ballPowerLookup[Ball.Types.Foot].Add(210, 1.039f);
		this.ballPowerLookup[Ball.Types.Foot].Add(260, 1.605f);
		this.ballPowerLookup[Ball.Types.Foot].Add(310, 2.229f);
		this.ballPowerLookup[Ball.Types.Foot].Add(360, 3f);
		this.ballPowerLookup.Add(Ball.Types.Hockey, new Dictionary<int, float>());
		this.ballPowerLookup[Ball.Types.Hockey].Add(60, 0.0882f);
		this.ballPowerLookup[Ball.Types.Hockey].Add(110, 0.357f);
		this.ballPowerLookup[Ball.Types.Hockey].Add(160, 0.706f);
		this.ballPowerLookup[Ball.Types.Hockey].Add(210, 1.18f);
		this.ballPowerLookup[Ball.Types.Hockey].Add(260, 1.783f);
		this.ballPowerLookup[Ball.Types.Hockey].Add(310, 2.538f);
		this.ballPowerLookup[Ball.Types.Hockey].Add(360, 3.4f);
		this.ballPowerLookup.Add(Ball.Types.Soccer, new Dictionary<int, float>());
		this.ballPowerLookup[Ball.Types.Soccer].Add(60, 0.074f);
		this.ballPowerLookup[Ball.Types.Soccer].Add(110, 0.291f);
		this.ballPowerLookup[Ball.Types.Soccer].Add(160, 0.63f);
		this.ballPowerLookup[Ball.Types.Soccer].Add(210, 1.039f);
		this.ballPowerLookup[Ball.Types.Soccer].Add(260, 1.606f);
		this.ballPowerLookup[Ball.Types.Soccer].Add(310, 2.212f);
		this.ballPowerLookup[Ball.Types.Soccer].Add(360, 3f);
		this.ballPowerLookup.Add(Ball.Types.Tennis, new Dictionary<int, float>());
		this.ballPowerLookup[Ball.Types.Tennis].Add(60, 0.094f);
		this.ballPowerLookup[Ball.Types.Tennis].Add(110, 0.361f);
		this.ballPowerLookup[Ball.Types.Tennis].Add(160, 0.716f);
		this.ballPowerLookup[Ball.Types.Tennis].Add(210, 1.21f);
		this.ballPowerLookup[Ball.Types.Tennis].Add(260, 1.843f);
		this.ballPowerLookup[Ball.Types.Tennis].Add(310, 2.594f);
		this.ballPowerLookup[Ball.Types.Tennis].Add(360, 3.5f);
	}

	/// <summary>
	/// Returns the inner dictionary itself, not a copy, so changes made by the caller change later
	/// QuickShotPower results. It returns null for a type that has no entry, or before
	/// InitBallLookups has run.
	/// </summary>
	public Dictionary<int, float> GetBallPowerLookup(Ball.Types ballType)
	{
		if (this.ballPowerLookup.ContainsKey(ballType))
		{
			return this.ballPowerLookup[ballType];
		}
		return null;
	}
	
	public override float ChargeShotPower
	{
		get
		{
			// A new random value is drawn on every read, so two reads during the same shot can
			// give different powers.
			return UnityEngine.Random.Range(26f, 29f);
		}
	}

	private Vector2 quickShotVector = new Vector2(0.34f, 0.88f);
	
	private Vector2 chargeShotVector = new Vector2(7f, 13f);

	/// <summary>
	/// Both shot vectors are fixed fields, returned the same on every call whatever the charge or
	/// power.
	/// </summary>
	public override Vector2 QuickShotVector()
	{
		return this.quickShotVector;
	}

	public override Vector2 ChargeShotVector()
	{
		return this.chargeShotVector;
	}

	public override float ShotGoof()
	{
		float shotChargePercent = this.GetShotChargePercent();
		float goof;
		// Low charge gives the widest scatter: below 0.2 the range is plus or minus 25.62 (12.2 ×
		// 2.1) and does not depend on the charge. From 0.2 to 0.4 it is plus or minus 9 × (1 −
		// charge), so 6.3 at 0.3. From 0.4 upward it is plus or minus 1.3 × (1 − charge), which
		// reaches 0 at full charge.
		if (shotChargePercent < 0.2f)
		{
			goof = Random.Range(-12.2f, 12.2f) * 2.1f;
		}
		else if (shotChargePercent < 0.4f)
		{
			goof = Random.Range(-9f, 9f) * (1f - this.GetShotChargePercent());
		}
		else
		{
			goof = Random.Range(-1.3f, 1.3f) * (1f - this.GetShotChargePercent());
		}
		return goof;
	}

	public override Vector3 QuickShotSpin
	{
		get
		{
			return new Vector3(-20f, 0f, 0f);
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
			return 7.8f;
		}
	}

	private Vector2 slamBallPos = new Vector2(0.52f, -0.04f);
	
	public override Vector3 SlamBallPosition
	{
		get
		{
			return slamBallPos;
		}
	}

	private Vector2 slamBallPos2 = new Vector2(0f, 0.5f);
	
	public override Vector3 SlamBallPosition2
	{
		get
		{
			return slamBallPos2;
		}
	}

	private Vector2 slamBallPos3 = new Vector2(0.7f, 0.24f);
	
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
			return -2f;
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
			return 2;
		}
	}
	
	public override int AttackPoints
	{
		get
		{
			return 1;
		}
	}

	public override float Height
	{
		get
		{
			return 0.54f;
		}
	}

	public override float Width
	{
		get
		{
			return 0.33f;
		}
	}

	public override float TurboBoostAmount
	{
		get
		{
			return 1.46f;
		}
	}

	public override int StaminaRechargeTime
	{
		get
		{
			return 76;
		}
	}

	public override float TurboBoostDecay
	{
		get
		{
			return 4.6f;
		}
	}

	public override Player.FightBallActions StealBallAction
	{
		get
		{
			return Player.FightBallActions.Steal;
		}
	}

	public override Player.FightPlayerActions StealPlayerAction
	{
		get
		{
			return Player.FightPlayerActions.Stun;
		}
	}

	public override bool SpecialDashOnSteal
	{
		get
		{
			return true;
		}
	}

	public override float FightPlayerBoost
	{
		get
		{
			return 1f;
		}
	}

	public override int AttacksInSet
	{
		get
		{
			return 1;
		}
	}

	public override float AttacksInStaminaBar
	{
		get
		{
			return 1.5f;
		}
	}

	public override float TimeoutAfterAttack
	{
		get
		{
			return 0.6f;
		}
	}

	public override float TimeoutAfterAttackSet
	{
		get
		{
			// There is one attack per set (AttacksInSet is 1), so the pause after a set is the
			// same 0.6 as after a single attack.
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

	public override Vector3 AttackBoxSize
	{
		get
		{
			return new Vector3(1.4f, 0.65f, 1.1f);
		}
	}

	public override Vector3 AttackBoxPosition
	{
		get
		{
			return new Vector3(0f, 0f, 0f);
		}
	}

	public override float QuickShotJump
	{
		get
		{
			return 36000f;
		}
	}

	public override float ChargeShotJump
	{
		get
		{
			return 0f;
		}
	}

	public override float BallReleaseHeightQuickShot
	{
		get
		{
			return 2.2f;
		}
	}

	public override float BallReleaseHeightChargeShot
	{
		get
		{
			return 1.08f;
		}
	}

	public override float ChargeShotTime
	{
		get
		{
			return 1.19f;
		}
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
		// Frames 49 to 54 and 65 to 70 are the same dribble. The ball drops to z = -0.18 on frame
		// 50 or 66 and comes back up by frame 54 or 70.
		switch (frame)
		{
			case 49:
			case 65:
				// Clearing the flag here, before the low frame, lets the next bounce play its
				// sound.
				this.bounceSoundPlayed = false;
				return new Vector3(-0.3f * flipX, 0f, 0.1f);
			case 50:
			case 66:
				// The sound plays at most once per bounce, however many times this is called on
				// the low frame. The flag is set even while dunking, so the bounce stays silent
				// there and does not play late.
				if (!this.bounceSoundPlayed && this.HasBall)
				{
					if (GameGlobal.SceneScript.GameState != SceneScript.GameStates.Dunking)
					{
						this.Ball.PlaySound(Ball.SFXes.Floor);
					}
					this.bounceSoundPlayed = true;
				}
				return new Vector3(-0.3f * flipX, 0f, -0.18f);
			case 51:
			case 67:
				// Clears the flag again after the low frame, so a dribble that starts on 51 or 67
				// still gets its next bounce sound.
				this.bounceSoundPlayed = false;
				return new Vector3(-0.3f * flipX, 0f, -0.02f);
			case 52:
			case 68:
				return new Vector3(-0.3f * flipX, 0f, 0.08f);
			case 53:
			case 69:
				return new Vector3(-0.3f * flipX, 0f, 0.14f);
			case 54:
			case 70:
				return new Vector3(-0.3f * flipX, 0f, 0.18f);
			case 241:
			{
				return new Vector3(-0.36f * flipX, 0f, 0.5f);
			}
			case 242:
				return new Vector3(-0.38f * flipX, 0f, 0.5f);
			case 81:
			case 113:
				return new Vector3(-0.1f * flipX, 0f, 0.24f);
			case 101:
			case 82:
				return new Vector3(0.04f * flipX, 0f, 0.54f);
			case 114:
				return new Vector3(0.1f * flipX, 0f, 0.34f);
			case 97:
			case 98:
			case 99:
			case 100:
				return new Vector3(-0.1f * flipX, 0f, 0.24f);
			case 129:
				return new Vector3(-0.1f * flipX, 0f, 0.24f);
			case 130:
				return new Vector3(0.04f * flipX, 0f, 0.54f);
			case 131:
				return new Vector3(0.02f * flipX, 0f, 0.72f);
			case 193:
			case 194:
			case 195:
				return new Vector3(0.2f * flipX, 0f, 0.3f);
			// Any frame not listed above returns Vector3.zero.
			default:
				break;
		}
		return Vector3.zero;
	}

	public override Vector3 GetBallHandlingRotation(int frame, int flipX)
	{
		float spinX = 0f;
		float spinY = 0f;
		float spinZ = 0f;
		bool keepRotation = true;
		bool spinAboutYOnly = false;
		// The downward dribble frames spin the ball at -100 degrees per second and the upward
		// frames at 500, both scaled by deltaTime. Frames 241 and 242 spin only about y, at 800
		// degrees per second. Other frames keep the stored rotation.
		switch (frame)
		{
		case 49:
		case 50:
		case 65:
		case 66:
			keepRotation = false;
			spinX = -100f * Time.deltaTime;
			break;
		case 51:
		case 52:
		case 53:
		case 54:
		case 67:
		case 68:
		case 69:
		case 70:
			keepRotation = false;
			spinX = 500f * Time.deltaTime;
			break;
		case 241:
		case 242:
			spinY = 800f * Time.deltaTime;
			keepRotation = false;
			spinAboutYOnly = true;
			break;
		}
		if (keepRotation)
		{
			return this.ballHandlingRotation;
		}
		// On a y-only frame, x and z are set to 0, not added to, which clears any tilt left over
		// from dribbling.
		this.ballHandlingRotation = new Vector3((!spinAboutYOnly) ? (this.ballHandlingRotation.x + spinX) : 0f, this.ballHandlingRotation.y + spinY, (!spinAboutYOnly) ? (this.ballHandlingRotation.z + spinZ) : 0f);
		return this.ballHandlingRotation;
	}

	public override void Update()
	{
		base.Update();
	}

	/// <summary>
	/// Fills the shot power table before QuickShotPower needs it. Unity calls Start before the
	/// component's first Update.
	/// </summary>
	public void Start()
	{
		this.InitBallLookups();
	}
}
