/*
 * A Unity component for one game ball. It sets up the ball's size, mass, collider material and
 * sounds, and it runs the ball through being held, shot, loose, scored and deleted. Shoot only
 * records a request, and the next FixedUpdate turns it into a launch force. Update counts down the
 * timers that switch collision layers, end the weaponized state, blink the sprite after a score
 * and finally set DeleteNow. The collision callbacks play sounds, crack the floor, stun or knock
 * down characters, and set the hitPole, onFloor and deweaponize flags that the other members read.
 */
using System;
using System.Collections.Generic;
using Rewired;
using UnityEngine;

public class Ball : PlayObject
{
	public bool MarkedForDeletion
	{
		get
		{
			return this.markedForDeletion;
		}
	}

	/// <summary>
	/// Start also caches the body, but this getter fetches it on demand when it is read before
	/// Start has run.
	/// </summary>
	public UnityEngine.Rigidbody Rigidbody
	{
		get
		{
			if (this.rigidbody == null)
			{
				this.rigidbody = base.GetComponent<UnityEngine.Rigidbody>();
			}
			return this.rigidbody;
		}
	}

	[ExposeProperty]
	public bool NextFixedUpdateShoot
	{
		get
		{
			return this.nextFixedUpdateShoot;
		}
	}

	[ExposeProperty]
	public bool OnFloor
	{
		get
		{
			return this.onFloor;
		}
	}

	[ExposeProperty]
	public bool HasOwner
	{
		get
		{
			return this.OwnerId != null;
		}
	}

	[ExposeProperty]
	public bool Scorable
	{
		get
		{
			// lifeTime is reset to 0 by Lose and by a shot, so a ball must be in flight longer
			// than 0.3 s unless it is below height 1. For example, 0.2 s after a shot at y = 2.5
			// the ball is not scorable, but at y = 0.8 it is.
			return this.lifeTime > NO_SCORE_UNTIL || this.transform.position.y < 1f;
		}
	}

	public float LifeTime
	{
		get
		{
			return this.lifeTime;
		}
	}

	[ExposeProperty]
	public int PlayerIdWhoShotTheBall
	{
		get
		{
			return this.playerIdWhoShotTheBall;
		}
	}

	public int BonusPoints
	{
		get
		{
			return this.bonusPoints;
		}
	}

	public bool CanPickup
	{
		get
		{
			// After a plain shot, pickup is blocked for 0.54 s by the solid timer, which outlasts
			// the 0.08 s no-pickup timer. A weaponized shot sets no solid timer, so only the 0.08
			// s applies.
			return this.noPickupTimer <= 0f && !this.WasScored && !this.IsSolid;
		}
	}

	public bool IsSolid
	{
		get
		{
			return this.solidTimer > 0f;
		}
	}

	public Ball.Types Type
	{
		get
		{
			return this.type;
		}
	}

	public BallSpriteScript BallSpriteScript
	{
		get
		{
			return this.ballSpriteScript;
		}
	}

	[ExposeProperty]
	public bool WasScored
	{
		get
		{
			return this.wasScored;
		}
		// Setting true looks up the shooter and logs the achievement if the ball's last contact
		// was a "Pole" and the shooter is not AI. It then starts the 1.5 s score timer that Update
		// counts down before blinking. Setting it true again restarts that timer, and setting
		// false changes nothing else.
		set
		{
			this.wasScored = value;
			if (this.wasScored)
			{
				// player is null when no player has the UserId recorded at the last shot.
				Player player = CharacterManager.AllPlayers.Find(p => p.UserId == this.playerIdWhoShotTheBall);
				if (player != null && this.hitPole && !player.IsAi)
				{
					GameGlobal.SceneScript.LogAchievement_OffThePost();
				}
				this.scoreFinishedTimer = 1.5f;
				this.ballSpriteScript.HideLayers();
			}
		}
	}

	[ExposeProperty]
	public bool BallScoredResetReady
	{
		get
		{
			// Also true before any score, since the timer starts at 0.
			return this.scoreFinishedTimer <= 0f;
		}
	}

	[ExposeProperty]
	public bool PostScoreTimerExpired
	{
		get
		{
			return this.postScoreTimer <= 0f;
		}
	}

	public bool Weaponized
	{
		get
		{
			return this.weaponized;
		}
		// Setting true restarts the weaponized countdown at 1 s and clears any pending deweaponize
		// from earlier collisions.
		set
		{
			this.weaponized = value;
			if (this.weaponized)
			{
				this.weaponizedTimer = 1f;
				this.deweaponize = false;
			}
		}
	}

	public bool IsIdle
	{
		get
		{
			// idleTime only grows while the ball is loose, above y = 0.5 and almost still, so this
			// means more than 1 s of that.
			return this.idleTime > 1f;
		}
	}

	public bool ScoreAdded
	{
		get
		{
			return this.scoreAdded;
		}
	}

	public bool HasHighlight
	{
		get
		{
			return this.type != Ball.Types.Credits;
		}
	}

	public bool HasAnimation
	{
		get
		{
			return this.type != Ball.Types.Credits;
		}
	}

	public bool IsFrozenUntilTouch
	{
		get
		{
			return this.isFrozenUntilTouch;
		}
	}

	public bool HitFloor
	{
		get
		{
			return this.hitFloor;
		}
	}

	/// <summary>
	/// Foot and Hockey balls keep their prefab scale and only get a mass. The other listed types
	/// get a uniform scale, and END is left untouched.
	/// </summary>
	private static void setBallScaleAndMass(Ball.Types type, GameObject ballObject)
	{
		UnityEngine.Rigidbody body = ballObject.GetComponent<UnityEngine.Rigidbody>();
		switch (type)
		{
		case Ball.Types.Credits:
			body.mass = 8f;
			float size = 0.38f;
			ballObject.transform.localScale = new UnityEngine.Vector3(size, size, size);
			return;
		case Ball.Types.Base:
			body.mass = 0.155f;
			size = 0.25f;
			ballObject.transform.localScale = new UnityEngine.Vector3(size, size, size);
			return;
		case Ball.Types.Basket:
			body.mass = 0.623f;
			size = 0.31f;
			ballObject.transform.localScale = new UnityEngine.Vector3(size, size, size);
			return;
		case Ball.Types.Bowling:
			body.mass = 10f;
			size = 0.29f;
			ballObject.transform.localScale = new UnityEngine.Vector3(size, size, size);
			return;
		case Ball.Types.Soccer:
			body.mass = 0.425f;
			size = 0.3f;
			ballObject.transform.localScale = new UnityEngine.Vector3(size, size, size);
			return;
		case Ball.Types.Tennis:
			body.mass = 0.15f;
			size = 0.24f;
			ballObject.transform.localScale = new UnityEngine.Vector3(size, size, size);
			return;
		case Ball.Types.Foot:
			body.mass = 0.425f;
			return;
		case Ball.Types.Hockey:
			body.mass = 0.17f;
			return;
		default:
			return;
		}
	}

	/// <summary>
	/// Each sound is found through a scene object whose name is built from the ball type and, for
	/// floor and roll sounds, the lowercased floor type, such as "SFX Ball-Tennis-" plus that floor
	/// name. Only Bowling balls get a Roll entry. Dictionary.Add throws on a repeated key, so this
	/// runs once per ball.
	/// </summary>
	private static void addBallSfx(Ball ball, Ball.Types type)
	{
		UnityEngine.AudioSource audioSource = UnityEngine.GameObject.Find(string.Format("SFX Ball-{0}-{1}", type, GameGlobal.ActiveGame.ValidFloorTypeForGame().ToString().ToLower())).GetComponent<UnityEngine.AudioSource>();
		ball.sfx.Add(Ball.SFXes.Floor, audioSource);
		audioSource = UnityEngine.GameObject.Find(string.Format("SFX Ball-{0}-pole", type)).GetComponent<AudioSource>();
		ball.sfx.Add(Ball.SFXes.Pole, audioSource);
		if (ball.type == Ball.Types.Bowling)
		{
			audioSource = UnityEngine.GameObject.Find(string.Format("SFX Ball-Bowling-Roll-{0}", GameGlobal.ActiveGame.ValidFloorTypeForGame().ToString().ToLower())).GetComponent<AudioSource>();
			ball.sfx.Add(Ball.SFXes.Roll, audioSource);
		}
		audioSource = UnityEngine.GameObject.Find("SFX Ball-Wall").GetComponent<AudioSource>();
		ball.sfx.Add(Ball.SFXes.Wall, audioSource);
		audioSource = UnityEngine.GameObject.Find("SFX Ball-Net").GetComponent<AudioSource>();
		ball.sfx.Add(Ball.SFXes.Net, audioSource);
		audioSource = UnityEngine.GameObject.Find("SFX Ball-Rim").GetComponent<UnityEngine.AudioSource>();
		ball.sfx.Add(Ball.SFXes.Rim, audioSource);
		audioSource = UnityEngine.GameObject.Find("SFX Hit").GetComponent<UnityEngine.AudioSource>();
		ball.sfx.Add(Ball.SFXes.Hit, audioSource);
	}

	/// <summary>
	/// Unlike Create, this removes the sprite script and leaves ballSpriteScript null. It also
	/// skips the sprite init and does not register a metric.
	/// </summary>
	public static Ball CreateForTest(Ball.Types type, UnityEngine.Vector3 position)
	{
		UnityEngine.GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(GameResources.GetBallPrefab(type));
		gameObject.tag = "Ball";
		UnityEngine.Object.Destroy(gameObject.GetComponent<BallSpriteScript>());
		Ball ball = gameObject.GetComponent<Ball>();
		ball.type = type;
		gameObject.transform.position = position;
		UnityEngine.Rigidbody body = gameObject.GetComponent<UnityEngine.Rigidbody>();
		// The body is made kinematic and put to sleep while scale, mass and material change, then
		// made dynamic and woken again.
		body.isKinematic = true;
		body.Sleep();
		Ball.setBallScaleAndMass(type, gameObject);
		if (type != Ball.Types.Foot && type != Ball.Types.Hockey)
		{
			// The material name comes from the enum name, for example "ball-Tennis physic
			// material".
			gameObject.GetComponent<UnityEngine.SphereCollider>().material = GameResources.GetPhysicMaterial("ball-" + type + " physic material");
		}
		body.isKinematic = false;
		body.WakeUp();
		// The base scale is recorded only after setBallScaleAndMass. Update grows the ball from it
		// to 1.6x while weaponized and restores it afterwards.
		ball.ballScale = gameObject.transform.localScale;
		Ball.addBallSfx(ball, type);
		return ball;
	}

	/// <summary>
	/// Wires up an already instantiated ball object. The sprite gets a sorting base of 10 + id, so
	/// id 2 passes 12, and the ball's metric is registered with its start time.
	/// </summary>
	public static Ball Create(Ball.Types type, GameObject ballObject, BallSpriteScript ballSpriteScript, int id, float scale, UnityEngine.Vector3 position)
	{
		ballObject.tag = "Ball";
		Ball ball = ballObject.GetComponent<Ball>();
		ball.id = id;
		ball.type = type;
		ball.ballSpriteScript = ballSpriteScript;
		ball.ballSpriteScript.Init(10 + id, ball, scale);
		ballObject.transform.position = position;
		UnityEngine.Rigidbody body = ballObject.GetComponent<UnityEngine.Rigidbody>();
		body.isKinematic = true;
		body.Sleep();
		Ball.setBallScaleAndMass(type, ballObject);
		if (type != Ball.Types.Foot && type != Ball.Types.Hockey)
		{
			ballObject.GetComponent<UnityEngine.SphereCollider>().material = GameResources.GetPhysicMaterial("ball-" + type + " physic material");
		}
		body.isKinematic = false;
		body.WakeUp();
		ball.ballScale = ballObject.transform.localScale;
		Ball.addBallSfx(ball, type);
		ball.ballSpriteScript.Update();
		ball.metric.Type = type;
		ball.metric.StartTime = UnityEngine.Time.realtimeSinceStartup;
		Metrics.AddBallMetric(ball.metric);
		return ball;
	}

	/// <summary>
	/// Pulls the mass toward 1 as (m * 49 + 1) / 50. A basketball's 0.623 gives about 0.6305, a
	/// bowling ball's 10 gives 9.82, and a mass of 1 stays 1. FixedUpdate scales shot power by this
	/// value.
	/// </summary>
	public static float ScaledMass(Ball ball)
	{
		float num = 50f;
		return (ball.Rigidbody.mass * (num - 1f) + 1f) / num;
	}

	public void SetColor(UnityEngine.Color c)
	{
		this.ballSpriteScript.GetRenderer(0).color = c;
	}

	/// <summary>
	/// Unfreezing sets the constraints to None, which clears every constraint and not only the
	/// freeze.
	/// </summary>
	public void SetFrozenUntilTouch(bool frozenUntilTouch)
	{
		this.isFrozenUntilTouch = frozenUntilTouch;
		if (this.isFrozenUntilTouch)
		{
			this.Rigidbody.constraints = RigidbodyConstraints.FreezeAll;
			return;
		}
		this.Rigidbody.constraints = RigidbodyConstraints.None;
	}

	/// <summary>
	/// Falls back to white when there is no sprite script, as with balls from CreateForTest.
	/// </summary>
	public UnityEngine.Color GetColor()
	{
		if (this.ballSpriteScript == null || this.ballSpriteScript.GetRenderer(0) == null)
		{
			return UnityEngine.Color.white;
		}
		return this.ballSpriteScript.GetRenderer(0).color;
	}

	/// <summary>
	/// Builds a one-character label, in "superfont" when super is set and in "font" otherwise. It
	/// is laid flat by a 90 degree turn on x, scaled by the scene scale and parented to the 2D
	/// root. LateUpdate keeps it on the sprite.
	/// </summary>
	public void SetLetter(bool super, char c, UnityEngine.Color color)
	{
		this.letter = new SpriteText((!super) ? "font" : "superfont", GameResources.GetAllSprites(), GameResources.FontCharacterIndexes, GameResources.DEFAULT_CHARACTER_INDEX, 0.08f, -100000, c.ToString());
		this.letter.Color = color;
		this.letter.Transform.eulerAngles = new UnityEngine.Vector3(90f, 0f, 0f);
		this.letter.Transform.localScale = new UnityEngine.Vector3(GameGlobal.SceneScript.Scale, GameGlobal.SceneScript.Scale, GameGlobal.SceneScript.Scale);
		this.letter.Transform.parent = GameGlobal.SceneScript.Transform2D;
	}

	/// <summary>
	/// The weaponized field is cleared directly, so the setter's timer reset does not run. The
	/// holder's body mass grows by the ball's mass. Deactivating the object stops this component's
	/// updates and physics until Lose or Shoot reactivates it.
	/// </summary>
	public void SetOwner(Character c)
	{
		this.weaponized = false;
		this.bonusPoints = 0;
		this.OwnerId = new int?(c.CharacterId);
		this.LastCharacterToHaveBall = c;
		this.Rigidbody.velocity = UnityEngine.Vector3.zero;
		this.Rigidbody.angularVelocity = UnityEngine.Vector3.zero;
		c.gameObject.GetComponent<UnityEngine.Rigidbody>().mass = c.Mass + this.Rigidbody.mass;
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// Points add up in the metric, while bonusPoints is overwritten.
	/// </summary>
	public void SetScored(int points, int bonusPoints)
	{
		this.scoreAdded = true;
		this.bonusPoints = bonusPoints;
		this.metric.Points += points;
	}

	/// <summary>
	/// Only the first call has an effect. Because scoreFinishedTimer is 0 when no score started it,
	/// Update begins the 1 s blink right away.
	/// </summary>
	public void SetMarkedForDeletion()
	{
		if (this.markedForDeletion)
		{
			return;
		}
		this.postScoreTimer = 1f;
		this.markedForDeletion = true;
	}

	public void Dunk(bool scored)
	{
		this.metric.Dunks++;
		this.Rigidbody.AddTorque(VectorUtility.Random(1f));
	}

	/// <summary>
	/// Only the current holder can shoot. When OwnerId is null the lifted comparison is unequal, so
	/// the call logs and returns. The collider is made a trigger until FixedUpdate launches the
	/// ball and turns it solid again.
	/// </summary>
	public void Shoot(bool chargeShot, bool weaponizedChargeShot, Player shootee)
	{
		if (shootee.CharacterId != this.OwnerId)
		{
			Debug.LogError("wat ball owner not shootee");
			return;
		}
		this.lastShooteeLocation = shootee.transform.position;
		this.nextFixedUpdateShoot = true;
		this.nextFixedUpdateShootee = shootee;
		this.nextFixedUpdateChargeShot = chargeShot;
		this.nextFixedUpdateWeaponizedChargeShot = weaponizedChargeShot;
		base.gameObject.SetActive(true);
		base.gameObject.GetComponent<UnityEngine.Collider>().isTrigger = true;
	}

	/// <summary>
	/// The direction vector is applied as a force after the velocity is zeroed, so the ball's speed
	/// afterwards comes from this force alone. lifeTime and noPickupTimer restart here, so Scorable
	/// and CanPickup depend on the time since this call.
	/// </summary>
	public void Lose(UnityEngine.Vector3 direction, UnityEngine.Vector3 spin)
	{
		this.lifeTime = 0f;
		this.noPickupTimer = NO_PICKUP_TIME_AFTER_SHOT;
		base.gameObject.SetActive(true);
		this.BallSpriteScript.SetActive(true);
		this.BallSpriteScript.Update();
		this.OwnerId = null;
		this.Rigidbody.velocity = UnityEngine.Vector3.zero;
		this.Rigidbody.AddForce(direction);
	}

	public void PlaySound(Ball.SFXes fx)
	{
		// Only the clip of the stored AudioSource is used, and it plays at the ball's position.
		// Any key missing from sfx makes the indexer throw.
		LibraryAudioSource.PlayClipAt(this.sfx[fx].clip, this.Transform.position, -1f);
	}

	public void EndMetric()
	{
		this.metric.EndTime = UnityEngine.Time.realtimeSinceStartup;
	}

	public void UpdateMetrics(bool isHeld)
	{
		if (isHeld)
		{
			this.metric.TimeHeld += UnityEngine.Time.deltaTime;
		}
	}

	public void UpdateLetter(int sortingOrder, UnityEngine.Vector3 position)
	{
		if (this.letter != null)
		{
			this.letter.SortingOrder = sortingOrder;
			this.letter.Transform.localPosition = position;
		}
	}

	private void Start()
	{
		this.rigidbody = base.GetComponent<UnityEngine.Rigidbody>();
	}

	/// <summary>
	/// Nothing runs while the scene is paused or once DeleteNow is set, so every timer freezes too.
	/// </summary>
	public void Update()
	{
		if ((GameGlobal.SceneScript != null && GameGlobal.SceneScript.Paused) || this.DeleteNow)
		{
			return;
		}
		this.lifeTime += UnityEngine.Time.deltaTime;
		this.DebugNextFixedUpdateShoot = this.NextFixedUpdateShoot;
		this.DebugHasOwnerId = this.OwnerId.HasValue;
		if (this.OwnerId == null && this.transform.position.y > 0.5f)
		{
			if (Mathf.Abs(this.Rigidbody.velocity.x) < 0.01f && Mathf.Abs(this.Rigidbody.velocity.y) < 0.01f && Mathf.Abs(this.Rigidbody.velocity.z) < 0.01f)
			{
				this.idleTime += UnityEngine.Time.deltaTime;
			}
			else
			{
				// While moving, idleTime falls at half the frame time and is clamped to 0..1. An
				// idle value of 1.2 therefore drops to 1 on the first moving frame, and IsIdle
				// turns false at once.
				this.idleTime = Mathf.Clamp(this.idleTime - UnityEngine.Time.deltaTime * 0.5f, 0f, 1f);
			}
		}
		else
		{
			this.idleTime = 0f;
		}
		if (this.OwnerId == null)
		{
			this.metric.TimeLoose += UnityEngine.Time.deltaTime;
		}
		// While the no-pickup timer runs, the ball sits on the "Walls Only" layer and returns to
		// "Ball" when the timer ends. The solid branch is an else, so solid time starts counting
		// only on the frame after that.
		if (this.noPickupTimer > 0f)
		{
			this.noPickupTimer -= UnityEngine.Time.deltaTime;
			base.gameObject.layer = LayerMask.NameToLayer("Walls Only");
			if (this.noPickupTimer <= 0f)
			{
				base.gameObject.layer = LayerMask.NameToLayer("Ball");
			}
		}
		else if (this.IsSolid)
		{
			base.gameObject.layer = LayerMask.NameToLayer("Ball Player Override");
			this.solidTimer -= UnityEngine.Time.deltaTime;
			if (this.solidTimer <= 0f)
			{
				base.gameObject.layer = LayerMask.NameToLayer("Ball");
			}
		}
		// Score sequence: for 1.5 s postScoreTimer is held at 1. Then it counts down, and the
		// sprite toggles every 0.1 s, shown when (int)(t * 10) is even. For example t = 0.85 gives
		// 8 and is shown, while t = 0.95 gives 9 and is hidden. At 0 DeleteNow is set.
		if (this.WasScored || this.markedForDeletion)
		{
			if (this.scoreFinishedTimer > 0f)
			{
				this.scoreFinishedTimer -= UnityEngine.Time.deltaTime;
				this.postScoreTimer = 1f;
			}
			else
			{
				this.postScoreTimer -= UnityEngine.Time.deltaTime;
				if ((int)(this.postScoreTimer * 10f) % 2 == 0)
				{
					this.ballSpriteScript.SetActive(true);
				}
				else
				{
					this.ballSpriteScript.SetActive(false);
				}
				this.ballSpriteScript.HideLayers();
				if (this.PostScoreTimerExpired)
				{
					this.DeleteNow = true;
				}
			}
		}
		// The timer starts at 1 s. While it is above 0, deweaponize is cleared, so collisions in
		// that first second do not end the state. After that, any collision that set deweaponize
		// ends it, and at the latest it ends once the timer passes -3, about 4 s after it was set.
		if (this.Weaponized)
		{
			if (this.weaponizedTimer > -3f)
			{
				this.weaponizedTimer -= UnityEngine.Time.deltaTime;
			}
			else
			{
				this.Weaponized = false;
			}
			if (this.weaponizedTimer > 0f)
			{
				this.deweaponize = false;
			}
			if (this.deweaponize && this.weaponizedTimer <= 0f)
			{
				this.Weaponized = false;
			}
			// The exact equality check means the 1.6x growth is applied once, for example 0.31 to
			// 0.496.
			if (base.gameObject.transform.localScale == this.ballScale)
			{
				base.gameObject.transform.localScale = this.ballScale * 1.6f;
			}
		}
		else if (base.gameObject.transform.localScale != this.ballScale)
		{
			base.gameObject.transform.localScale = this.ballScale;
		}
		this.lastBallY = base.transform.position.y;
	}

	private void FixedUpdate()
	{
		// A shot requested by Shoot is carried out here on the physics step.
		if (this.nextFixedUpdateShoot)
		{
			base.gameObject.GetComponent<UnityEngine.Collider>().isTrigger = false;
			this.nextFixedUpdateShoot = false;
			this.metric.Shots++;
			this.onFloor = false;
			this.idleTime = 0f;
			this.lifeTime = 0f;
			this.playerIdWhoShotTheBall = this.nextFixedUpdateShootee.UserId;
			// A shot is weaponized only when both charge flags were set, and only non-weaponized
			// shots get the 0.54 s solid time.
			this.Weaponized = (this.nextFixedUpdateChargeShot && this.nextFixedUpdateWeaponizedChargeShot);
			if (!this.weaponized)
			{
				this.solidTimer = SOLID_TIME_AFTER_SHOT;
			}
			// The ball is released above the shooter's x and z, at the quick-shot or charge-shot
			// release height.
			base.transform.position = new UnityEngine.Vector3(this.nextFixedUpdateShootee.transform.position.x, (!this.nextFixedUpdateChargeShot) ? this.nextFixedUpdateShootee.BallReleaseHeightQuickShot : this.nextFixedUpdateShootee.BallReleaseHeightChargeShot, this.nextFixedUpdateShootee.transform.position.z);
			float scaledMass = Ball.ScaledMass(this);
			UnityEngine.Vector2 shotVector = (!this.nextFixedUpdateChargeShot) ? this.nextFixedUpdateShootee.QuickShotVector() : this.nextFixedUpdateShootee.ChargeShotVector();
			// Power is doubled after mass scaling. A basketball with quick power P gets about
			// 1.261 * P.
			float power = scaledMass * ((!this.nextFixedUpdateChargeShot) ? this.nextFixedUpdateShootee.QuickShotPower : this.nextFixedUpdateShootee.ChargeShotPower) * 2f;
			this.nextFixedUpdateShootee.LoseBall(UnityEngine.Vector3.zero);
			// The shooter's yaw is set from the aim with Atan2(x, y), so aim (0, 1) gives 0
			// degrees and (1, 0) gives 90 degrees. That makes forward point along the aim for the
			// force below.
			this.nextFixedUpdateShootee.transform.eulerAngles = new UnityEngine.Vector3(0f, Mathf.Atan2(this.nextFixedUpdateShootee.AimDirection.x, this.nextFixedUpdateShootee.AimDirection.y) * Mathf.Rad2Deg, 0f);
			// shotVector.x drives the shooter's forward direction and shotVector.y drives its up
			// direction.
			UnityEngine.Vector3 force = this.nextFixedUpdateShootee.gameObject.transform.forward * power * shotVector.x + this.nextFixedUpdateShootee.gameObject.transform.up * power * shotVector.y;
			float goof = this.nextFixedUpdateShootee.ShotGoof();
			UnityEngine.Vector3 goofForce = this.nextFixedUpdateShootee.gameObject.transform.right * goof;
			force += goofForce;
			float shotChargePercent = this.nextFixedUpdateShootee.GetShotChargePercent();
			// For auto-aimed quick shots the shooter briefly looks at the opposing hoop, keeping
			// only the new yaw. The force then blends the plain and aimed forces by the charge
			// percent, so 0.25 gives 75% plain and 25% aimed, plus the sideways goof force.
			if (this.nextFixedUpdateShootee.AutoAim && !this.nextFixedUpdateChargeShot)
			{
				float x = this.nextFixedUpdateShootee.transform.eulerAngles.x;
				float z = this.nextFixedUpdateShootee.transform.eulerAngles.z;
				this.nextFixedUpdateShootee.transform.LookAt(this.nextFixedUpdateShootee.TeamManager.TheirHoopPosition);
				float y = this.nextFixedUpdateShootee.transform.eulerAngles.y;
				this.nextFixedUpdateShootee.transform.eulerAngles = new UnityEngine.Vector3(x, y, z);
				UnityEngine.Vector3 aimedForce = this.nextFixedUpdateShootee.gameObject.transform.forward * power * shotVector.x + this.nextFixedUpdateShootee.gameObject.transform.up * power * shotVector.y;
				force = force * (1f - shotChargePercent) + aimedForce * shotChargePercent + goofForce;
			}
			UnityEngine.Vector3 spin = (!this.nextFixedUpdateChargeShot) ? this.nextFixedUpdateShootee.QuickShotSpin : this.nextFixedUpdateShootee.ChargeShotSpin;
			// Old spin is cleared first, so the shot's spin alone sets the rotation.
			this.Rigidbody.angularVelocity = UnityEngine.Vector3.zero;
			this.Rigidbody.AddRelativeTorque(spin);
			// Lose applies the force, clears the owner and restarts the lifetime and no-pickup
			// timers.
			this.Lose(force, spin);
			this.nextFixedUpdateShootee.ResetShotCharge();
			this.nextFixedUpdateShootee = null;
			this.nextFixedUpdateChargeShot = false;
		}
		this.LimitVelocity();
		// An idle ball above y = 0.5 gets random nudges that grow with stuckTime. With a 0.02 s
		// step it gains 10 per step, against up to 0.15 per axis of random force. Otherwise
		// stuckTime decays by 0.8 per step.
		if (this.IsIdle && this.transform.position.y > 0.5f)
		{
			this.stuckTime += UnityEngine.Time.deltaTime * 500f;
			this.Rigidbody.AddForce(new UnityEngine.Vector3(UnityEngine.Random.Range(-0.15f, 0.15f), UnityEngine.Random.Range(-0.15f, 0.15f), UnityEngine.Random.Range(-0.15f, 0.15f)) * this.stuckTime);
		}
		else
		{
			this.stuckTime *= 0.8f;
		}
	}

	private void LateUpdate()
	{
		if (this.DeleteNow)
		{
			return;
		}
		// The letter is drawn one sorting order above the ball sprite, at the sprite's local
		// position.
		this.UpdateLetter(this.ballSpriteScript.GetRenderer(0).sortingOrder + 1, this.ballSpriteScript.GetSprite(0).transform.localPosition);
	}

	/// <summary>
	/// Every tag except "Pole" clears hitPole, so hitPole stays true only when a pole was the last
	/// thing the ball entered.
	/// </summary>
	private void OnCollisionEnter(UnityEngine.Collision collision)
	{
		switch (collision.gameObject.tag)
		{
		case "Floor":
		{
			this.hitPole = false;
			this.hitFloor = true;
			this.WentUpThroughHoop = false;
			LibraryAudioSource.PlayClipAt(this.sfx[Ball.SFXes.Floor].clip, this.Transform.position, -1f);
			this.deweaponize = true;
			// Impact is vertical relative velocity times mass. Above 35 a crack appears, using the
			// "2" sprite below 62 and the plain sprite from 62 up. For example, a mass-10 bowling
			// ball at 4 gives 40 and the "2" crack, while at 7 it gives 70 and the plain crack.
			float impact = collision.relativeVelocity.y * this.Rigidbody.mass;
			if (impact > 35f)
			{
				GameObject crack = UnityEngine.Object.Instantiate<GameObject>(GameResources.GetMiscPrefab("Crack"));
				SpriteRenderer crackRenderer = crack.GetComponent<SpriteRenderer>();
				crackRenderer.sprite = GameResources.GetSprite("crack-" + GameGlobal.ActiveGame.ValidFloorTypeForGame().ToString().ToLower() + ((impact < 62f) ? "2" : string.Empty));
				crackRenderer.sortingOrder = -998;
				crack.transform.position = new UnityEngine.Vector3(this.ballSpriteScript.SpritePosition.x, this.ballSpriteScript.SpritePosition.y, this.ballSpriteScript.SpritePosition.z - 0.08f);
				// The crack is randomly mirrored on x and z.
				crack.transform.localScale = new UnityEngine.Vector3(this.ballSpriteScript.Scale * ((!RandomUtility.Bool) ? 1f : -1f), this.ballSpriteScript.Scale, this.ballSpriteScript.Scale * ((!RandomUtility.Bool) ? 1f : -1f));
			}
			return;
		}
		case "Wall":
			this.hitPole = false;
			// A ball frozen until touched makes no wall sound.
			if (!this.IsFrozenUntilTouch)
			{
				LibraryAudioSource.PlayClipAt(this.sfx[Ball.SFXes.Wall].clip, this.Transform.position, -1f);
			}
			return;
		case "Net":
		case "GoalTopRight":
		case "GoalTopLeft":
			this.hitPole = false;
			LibraryAudioSource.PlayClipAt(this.sfx[Ball.SFXes.Net].clip, this.Transform.position, -1f);
			return;
		case "Hoop":
			this.hitPole = false;
			LibraryAudioSource.PlayClipAt(this.sfx[Ball.SFXes.Rim].clip, this.Transform.position, -1f);
			return;
		case "Player":
		case "PlayerHome":
		case "PlayerAway":
		{
			this.hitPole = false;
			Character character = collision.gameObject.GetComponent<Character>();
			if (character == null)
			{
				return;
			}
			if (!character.IsProtected && !character.IsInvincible)
			{
				// Only a solid ball hurts, and only a character other than its last holder who is
				// on another team or in frienemies mode. Impact is speed times mass: above 30
				// knocks the character down, and above 1.5 stuns them. A 0.155 ball at 12 gives
				// 1.86 and stuns, while a mass-10 ball at 4 gives 40 and knocks down.
				if (this.IsSolid)
				{
					if (character != this.LastCharacterToHaveBall)
					{
						if (character.Team != this.LastCharacterToHaveBall.Team || SceneSelectorScript.IsFrienemies())
						{
							float impact = collision.relativeVelocity.magnitude * this.Rigidbody.mass;
							UnityEngine.Vector3 direction = (character.transform.position - this.transform.position).normalized;
							if (impact > 30f)
							{
								character.Knockdown(direction, false, false, true, 1f, 1f, false);
							}
							else if (impact > 1.5f)
							{
								character.Stun(direction, 1);
							}
						}
					}
				}
			}
			return;
		}
		case "Pole":
		{
			this.deweaponize = true;
			// Speed is the sum of absolute components, so (1, -1.5, 0.2) gives 2.7 and plays the
			// sound.
			float impactSpeed = Mathf.Abs(collision.relativeVelocity.x) + Mathf.Abs(collision.relativeVelocity.y) + Mathf.Abs(collision.relativeVelocity.z);
			if (impactSpeed > 2.5f)
			{
				LibraryAudioSource.PlayClipAt(this.sfx[Ball.SFXes.Pole].clip, this.Transform.position, -1f);
			}
			this.hitPole = true;
			return;
		}
		case "Post":
		case "MiddlePostLeft":
		case "MiddlePostRight":
		{
			this.hitPole = false;
			this.deweaponize = true;
			float impactSpeed = Mathf.Abs(collision.relativeVelocity.x) + Mathf.Abs(collision.relativeVelocity.y) + Mathf.Abs(collision.relativeVelocity.z);
			if (impactSpeed > 2.5f)
			{
				LibraryAudioSource.PlayClipAt(this.sfx[Ball.SFXes.Pole].clip, this.Transform.position, -1f);
			}
			return;
		}
		default:
			this.hitPole = false;
			this.deweaponize = true;
			return;
		}
	}

	/// <summary>
	/// Each physics step the ball touches a goal top or middle post, it is pushed sideways and up
	/// and given torque, with the direction depending on which side was touched.
	/// </summary>
	private void OnCollisionStay(UnityEngine.Collision collision)
	{
		switch (collision.gameObject.tag)
		{
		case "MiddlePostRight":
		case "GoalTopLeft":
			this.hitPole = false;
			this.deweaponize = true;
			this.Rigidbody.AddForce(-1f, 1f, 0f);
			this.Rigidbody.AddTorque(0f, 0f, 1f);
			return;
		case "MiddlePostLeft":
		case "GoalTopRight":
			this.hitPole = false;
			this.deweaponize = true;
			this.Rigidbody.AddForce(1f, 1f, 0f);
			this.Rigidbody.AddTorque(0f, 0f, -1f);
			return;
		case "Wall":
		case "Player":
			this.hitPole = false;
			return;
		// onFloor is set while touching the floor and cleared by OnCollisionExit.
		case "Floor":
			this.hitPole = false;
			this.deweaponize = true;
			this.onFloor = true;
			return;
		}
		// Any other tag sets deweaponize, while "Wall" and "Player" do not.
		this.deweaponize = true;
	}

	private void OnCollisionExit(UnityEngine.Collision collision)
	{
		string tag;
		if ((tag = collision.gameObject.tag) != null)
		{
			if (tag == "Floor")
			{
				this.onFloor = false;
				return;
			}
		}
	}

	/// <summary>
	/// The letter is destroyed first because it lives under the 2D root, not under the ball. Unity
	/// carries out Object.Destroy at the end of the frame.
	/// </summary>
	internal void Destroy()
	{
		if (this.letter != null)
		{
			this.letter.Destroy();
		}
		UnityEngine.Object.Destroy(base.gameObject);
		UnityEngine.Object.Destroy(this);
	}

	private Vector3 lastShooteeLocation = Vector3.zero;

	/// <summary>
	/// Per-ball stats, registered in Create and updated by shots, dunks, held and loose time,
	/// points and EndMetric.
	/// </summary>
	private Metrics.BallMetric metric = new Metrics.BallMetric();

	/// <summary>
	/// Seconds after a plain shot during which the ball is on the player-override layer and can
	/// stun or knock down characters.
	/// </summary>
	private const float SOLID_TIME_AFTER_SHOT = 0.54f;

	private const float NO_SCORE_UNTIL = 0.3f;

	private const float NO_PICKUP_TIME_AFTER_SHOT = 0.08f;

	private float lastBallY;

	/// <summary>
	/// Filled once by addBallSfx with one AudioSource per SFXes key.
	/// </summary>
	private Dictionary<Ball.SFXes, AudioSource> sfx = new Dictionary<Ball.SFXes, UnityEngine.AudioSource>();

	private UnityEngine.Rigidbody rigidbody;

	private bool scoreAdded;

	private bool isFrozenUntilTouch;

	/// <summary>
	/// These four pending-shot fields are set by Shoot and consumed by the next FixedUpdate.
	/// </summary>
	private bool nextFixedUpdateShoot;

	private bool nextFixedUpdateChargeShot;

	private bool nextFixedUpdateWeaponizedChargeShot;

	private Player nextFixedUpdateShootee;

	private float stuckTime;

	public float idleTime;

	private float lifeTime;

	private bool onFloor;

	private int playerIdWhoShotTheBall;

	/// <summary>
	/// Set by most collisions. It ends the weaponized state only once weaponizedTimer is at or
	/// below 0.
	/// </summary>
	private bool deweaponize;

	private Ball.Types type;

	private UnityEngine.Vector3 ballScale;

	private UnityEngine.Vector3 highestVelocity;

	private BallSpriteScript ballSpriteScript;

	private float scoreFinishedTimer;

	/// <summary>
	/// Runs from 1 down to just past -3.
	/// </summary>
	private float weaponizedTimer;

	private bool weaponized;

	private float noPickupTimer;

	private float postScoreTimer;

	private float solidTimer;

	private int bonusPoints;

	private bool hitPole;

	private bool hitFloor;

	private bool markedForDeletion;

	private AudioSource rollAudioSource;

	private SpriteText letter;

	public bool AtTheBuzzer;

	public bool DebugNextFixedUpdateShoot;

	/// <summary>
	/// Once set, Update and LateUpdate return at once.
	/// </summary>
	public bool DeleteNow;

	private bool wasScored;

	public bool ScoreLogged;

	public bool WrongGoal;

	public bool WentUpThroughHoop;

	public GoalAreaScript.GoalTypes GoalType;

	public bool HomeTeamScore;

	/// <summary>
	/// CharacterId of the holder, or null while the ball is loose.
	/// </summary>
	public int? OwnerId;

	/// <summary>
	/// Lose does not clear this, so after a shot it still names the shooter, and the collision code
	/// uses it to skip self-hits.
	/// </summary>
	public Character LastCharacterToHaveBall;

	public bool DebugHasOwnerId;

	/// <summary>
	/// setBallScaleAndMass handles neither END nor Credits-only extras, and Credits sorts after
	/// END.
	/// </summary>
	public enum Types
	{
		Basket,
		Foot,
		Hockey,
		Bowling,
		Tennis,
		Soccer,
		Base,
		END,
		Credits
	}

	/// <summary>
	/// Only bowling balls get a Roll entry.
	/// </summary>
	public enum SFXes
	{
		Floor,
		Pole,
		Wall,
		Net,
		Rim,
		Hit,
		Roll
	}
}
