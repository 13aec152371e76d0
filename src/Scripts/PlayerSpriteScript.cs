/*
 * Draws one player as a stack of child sprite layers, one GameObject per SpriteLayers value. The
 * stack covers the body and team-colour layers, the carried ball, the pass and aim icons, the
 * ball-carrier rings and the turbo meter. InitForSpriteOnly creates the layers and animation set.
 * Each Update advances the timer, gets a frame number through UpdateAnimation (from the Player, or
 * without one from the selection-screen manager), swaps the body sprites, sets facing and then
 * places the ball. LateUpdate then positions the icons, rings and turbo meter and restacks the
 * body layers' sorting orders. Layers are found by casting a SpriteLayers value to an index for
 * GetSprite and GetRenderer.
 */
using UnityEngine;

public class PlayerSpriteScript : CharacterSpriteScript
{
	/// <summary>
	/// Values are indices into this script's sprite list; InitForSpriteOnly creates layers in this
	/// order, so the numbers must stay contiguous from 0 up to END.
	/// </summary>
	public enum SpriteLayers
	{
		ballCarrierHighlightBack = 0,
		passIcon = 1,
		aimIcon = 2,
		ballBehind = 3,
		outline = 4,			//outline needs to be first, otherwise it will draw in front of all other sprites
		baseLayer = 5,			//name is from earlier program, really it means base skin layer - everything except for the jersey and plant which are colored
		color1 = 6,
		color1Shine = 7,
		color2 = 8,
		color2Shine = 9,
		skin = 10,
		ballInFront = 11,
		ballCarrierHighlightFront = 12,
		turboBg = 13,
		turboEmpty = 14,
		turboMeter = 15,

		END = 16,								//must be last
	};

	private int frame;
	/// <summary>
	/// Type passed to InitForSpriteOnly; PlayerType falls back to it only when no Player is
	/// attached.
	/// </summary>
	private Player.PlayerTypes playerType = Player.PlayerTypes.undefined;
	private bool isHomeTeam;
	/// <summary>
	/// Last alpha applied to every layer by setPlayerAlpha.
	/// </summary>
	private float playerAlpha = 1f;
	/// <summary>
	/// While hasSortingOrderOverride is set, LateUpdate stacks the body layers from this value
	/// instead of from the outline's own sorting order.
	/// </summary>
	private int sortingOrderOverride;
	private bool hasSortingOrderOverride;

	public CharacterSpriteScript.AnimationStates DebugAnimationState;

	/// <summary>
	/// Animation source that UpdateAnimation uses only when Player is null.
	/// </summary>
	public AnimationActionManager NeverUseThisExceptOnCharacterSelectionScreen;

	public Player Player
	{
		get { return (Player)Character; }
		set { Character = value; }
	}

	public Player.PlayerTypes PlayerType
	{
		get
		{
			if (Player != null)
			{
				return Player.Type;
			}
			return playerType;
		}
	}

	public CharacterSpriteScript.AnimationStates AnimationState
	{
		get
		{
			// Dereferences Player, so it throws without one; Update reads it only after its null
			// check.
			return Player.AnimationState;
		}
	}

	public void ResetAnimationTimer()
	{
		animationTimer = 0;
	}

	public int Frame
	{
		get
		{
			return frame;
		}
	}

	public bool IsFlipped
	{
		get
		{
			// Facing is read from the sign of the base layer's X scale, which setSpriteDirection
			// does not force back to positive.
			return GetSprite((int)SpriteLayers.baseLayer).transform.localScale.x < 0f;
		}
	}

	private GameObject createSpriteLayer(SpriteLayers layer)
	{
		GameObject go = createSpriteLayerGameObject();

		go.transform.localScale = Vector3.one * Scale;
		// The 90 degree turn about X lays the sprite flat in the X-Z plane, matching the positions
		// set elsewhere with y fixed at 0.
		go.transform.Rotate(new Vector3(90, 0, 0));

		SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
		sr.name = PlayerType.ToString() + " " + layer.ToString() + " sprite";
		// Only overlay layers get a fixed sprite here; UpdateAnimation fills the body layers and
		// updateBall fills the ball layers.
		switch (layer)
		{
			case SpriteLayers.ballCarrierHighlightBack:
				sr.sprite = GameResources.GetSprite("Ring_Back_1");
				// Ring layers start hidden; LateUpdate shows them only for the ball carrier.
				go.SetActive(false);
				break;
			case SpriteLayers.ballCarrierHighlightFront:
				sr.sprite = GameResources.GetSprite("Ring_Front_1");
				go.SetActive(false);
				break;
			case SpriteLayers.passIcon:
				sr.sprite = GameResources.GetSprite("highlight");
				break;
			case SpriteLayers.aimIcon:
				sr.sprite = GameResources.GetSprite("arrows1_1");
				break;
			case SpriteLayers.turboBg:
				sr.sprite = GameResources.GetSprite("turbo-meter-bg");
				sr.color = Color.gray;
				break;
			case SpriteLayers.turboEmpty:
				sr.sprite = GameResources.GetSprite("turbo-empty");
				// Reads GameGlobal.ActiveGame and the isHomeTeam value, which must be stored
				// before this layer is built.
				sr.color = GameGlobal.ActiveGame.GetColorSet(isHomeTeam).SecondaryShine;
				break;
			case SpriteLayers.turboMeter:
				sr.sprite = GameResources.GetSprite("turbo-meter");
				sr.color = Color.green;
				break;
		}

		return go;
	}

	/// <summary>
	/// Returns the animation frame number and loads the matching sprite for each body layer from
	/// outline through skin (indices 4 to 10); other layers are untouched.
	/// </summary>
	public int UpdateAnimation()
	{
		if (PlayerType == Player.PlayerTypes.undefined)
		{
			UnityEngine.Debug.LogError("Player type undefined, update animation returning");
			return 0;
		}

		// Stays 0 if neither Player nor the selection-screen manager is present, so frame 0
		// sprites are shown.
		int animationNumber = 0;

		bool __ignore = false;

		//Animation data about which sprite to display is stored in Player
		if (Player != null)
		{
			Player.UpdateAnimation(Player, animation, animationTimer, out animationNumber,out __ignore);
		}
		else if(NeverUseThisExceptOnCharacterSelectionScreen != null)
		{
			NeverUseThisExceptOnCharacterSelectionScreen.UpdateAnimation(animation, animationTimer, out animationNumber, out __ignore);
		}
		for (int i = (int)SpriteLayers.outline; i <= (int)SpriteLayers.skin; i++)
		{
			SpriteLayers layer = (SpriteLayers)i;
			SpriteRenderer sr = GetRenderer(i);
			if (sr == null)
			{
				// Layers not yet created end the loop early; the frame number is still returned.
				return animationNumber;
			}
			switch (layer)
			{
				case SpriteLayers.outline:
					// Names follow type + "E-" + part + "_" + frame; for example, a Hockeyman on
					// frame 3 loads "HockeymanE-base_3" for the base layer.
					sr.sprite = GameResources.GetSprite(PlayerType.ToString() + "E-white_" + animationNumber);
					break;
				case SpriteLayers.baseLayer:
					sr.sprite = GameResources.GetSprite(PlayerType.ToString() + "E-base_" + animationNumber);
					break;
				case SpriteLayers.color1:
					sr.sprite = GameResources.GetSprite(PlayerType.ToString() + "E-c1_" + animationNumber);
					break;
				case SpriteLayers.color2:
					sr.sprite = GameResources.GetSprite(PlayerType.ToString() + "E-c2_" + animationNumber);
					break;
				case SpriteLayers.skin:
					sr.sprite = GameResources.GetSprite(PlayerType.ToString() + "E-skin_" + animationNumber);
					break;
				case SpriteLayers.color1Shine:
					sr.sprite = GameResources.GetSprite(PlayerType.ToString() + "E-c1-shine_" + animationNumber);
					break;
				case SpriteLayers.color2Shine:
					sr.sprite = GameResources.GetSprite(PlayerType.ToString() + "E-c2-shine_" + animationNumber);
					break;
			}
		}

		return animationNumber;
	}

	public override void SetActive(bool active)
	{
		base.SetActive(active);

		// Needs a Player with a User, since the user's icon is toggled together with the sprites.
		Player.User.SetIconActive(active);
	}

	protected override void updateBall(float deltaTime, Vector3 ballHandlingPosition,bool isInFront, Vector3 ballHandlingRotation)
	{
		// The ball object follows the character; the visible ball is the separate layer positioned
		// below.
		Player.Ball.gameObject.transform.position = transform.position;

		GameObject movingLayer = GetSprite((int)PlayerSpriteScript.SpriteLayers.baseLayer);
		GameObject ballCharacterSprite;
		SpriteRenderer ballRenderer;
		if (isInFront)
		{
			ballCharacterSprite = GetSprite((int)PlayerSpriteScript.SpriteLayers.ballInFront);
			ballRenderer = GetRenderer((int)PlayerSpriteScript.SpriteLayers.ballInFront);
			ballRenderer.color = Player.Ball.GetColor();

			//All sprites should default to be active, so these need to be set to be inactive after I check if a player is CARRYING the ball
			GetRenderer((int)PlayerSpriteScript.SpriteLayers.ballBehind).gameObject.SetActive(false);
		}
		else
		{
			ballCharacterSprite = GetSprite((int)PlayerSpriteScript.SpriteLayers.ballBehind);

			//All sprites should default to be active, so these need to be set to be inactive after I check if a player is CARRYING the ball
			GetRenderer((int)PlayerSpriteScript.SpriteLayers.ballInFront).gameObject.SetActive(false);
			ballRenderer = GetRenderer((int)PlayerSpriteScript.SpriteLayers.ballBehind);
			ballRenderer.color = Player.Ball.GetColor();
		}

		// The rotation is applied before the frame lookup, so GetBallFrame sees this frame's
		// angles.
		Player.Ball.transform.Rotate(ballHandlingRotation);

		if (ballCharacterSprite != null)
		{
			// Ball sprite position is the base layer's position plus the player's ball offset plus
			// the per-frame handling offset.
			ballCharacterSprite.transform.position = Player.BallLocation + movingLayer.transform.position
				+ ballHandlingPosition;
			ballRenderer.gameObject.SetActive(true);
			ballRenderer.sprite = GameResources.GetBallFrame(Player.Ball.Type, Player.Ball.transform.eulerAngles); //Using player's rotation

			// The letter draws one sorting step above the ball sprite.
			Player.Ball.UpdateLetter(ballRenderer.sortingOrder + 1, ballCharacterSprite.transform.localPosition);
		}
	}

	//True means the sprite's direction (flipped or not) was updated. False means the old (and new if called again) update will still be used
	protected override bool setSpriteDirection(Vector2 direction)
	{
		// After the base class flips the layers, the ball, turbo and aim layers get their X scale
		// forced positive again so they never appear mirrored; the pass icon and rings are not in
		// this list.
		bool changedSpriteDirection = base.setSpriteDirection(direction);
		if (changedSpriteDirection)
		{
			GameObject unflippedSprite;
			//Switch those layers back that should always be right-side up
			for(int i = 0; i < SpriteCount; i++)
			{
				switch((SpriteLayers)i)
				{
					case SpriteLayers.ballInFront:
					case SpriteLayers.turboEmpty:
					case SpriteLayers.turboMeter:
					case SpriteLayers.aimIcon:
                    case SpriteLayers.ballBehind:
                        unflippedSprite = GetSprite(i);
						if (unflippedSprite != null)
						{
							unflippedSprite.transform.localScale = new Vector3(Mathf.Abs(unflippedSprite.transform.localScale.x), unflippedSprite.transform.localScale.y, unflippedSprite.transform.localScale.z);
						}
						break;
				}
			}
		}
		return changedSpriteDirection;
	}

	public void Init(Player player, float scale)
	{
		// Player is set first so that PlayerType and the layer names in InitForSpriteOnly use the
		// player's own type.
		Player = player;
		Id = player.Id;
		InitForSpriteOnly(scale, player.Type, player.IsHomeTeam);
	}

	public void InitForSpriteOnly(float scale, Player.PlayerTypes type, bool isHomeTeam)
	{
		//I know I shouldn't be doing a lot of the stuff in here, but for now we need to be able to quickly display
		//the players in the chracter selection screen

		Scale = scale;
		// Scale, type and team must be stored before the layers are built, because
		// createSpriteLayer reads them.
		playerType = type;
		this.isHomeTeam = isHomeTeam;
		Init();

		switch (type)
		{
			case Player.PlayerTypes.Hockeyman:
				// Vertical sprite offset per body type; every type not listed gets 0.86.
				SpriteOffsetY = 0.7f;
				break;
			case Player.PlayerTypes.Eggman:
			case Player.PlayerTypes.Basketman:
				SpriteOffsetY = 0.80f;
				break;
			default:
				SpriteOffsetY = 0.86f;
				break;
		}

		// Layers are added in enum order, which is what makes the (int)SpriteLayers lookups
		// elsewhere find the right layer.
		for (int i = 0; i < (int)(SpriteLayers.END); i++)
		{
			AddSprite(createSpriteLayer((SpriteLayers)i));
		}

		//Shouldn't draw passing and aiming icons by default
		GetSprite((int)SpriteLayers.passIcon).SetActive(false);
		GetSprite((int)SpriteLayers.aimIcon).SetActive(false);

		// The animation set comes from the type argument, not from Player.Type.
		animation = CreateAnimations(type);
		animation.Init();
	}

	public void SetColors()
	{
		// Passes the skin tone and team colours to Player.SetTeamColor together with the renderers
		// it tints, including the rings and the turboEmpty layer.
		Player.SetTeamColor(Player.SkinTone,
			GetRenderer((int)SpriteLayers.baseLayer),
			GetRenderer((int)SpriteLayers.color1),
			GetRenderer((int)SpriteLayers.color1Shine),
			GetRenderer((int)SpriteLayers.color2),
			GetRenderer((int)SpriteLayers.color2Shine),
			GetRenderer((int)SpriteLayers.skin),
			GetRenderer((int)SpriteLayers.ballCarrierHighlightBack),
			GetRenderer((int)SpriteLayers.ballCarrierHighlightFront),
			GetRenderer((int)SpriteLayers.turboEmpty),
			Player.ColorPrimary, Player.ColorPrimaryShine, Player.ColorSecondary, Player.ColorSecondaryShine);
	}

	public void SortOrderOverride(int sortOrder)
	{
		// Takes effect on the next LateUpdate and lasts until ResetSortOrderOverride.
		hasSortingOrderOverride = true;
		sortingOrderOverride = sortOrder;
	}

	public void ResetSortOrderOverride()
	{
		hasSortingOrderOverride = false;
	}

	public void OverrideSpriteForTesting(Sprite sprite)
	{
		// Hides the colour, shine and skin layers (6 to 10), so the outline and the given sprite
		// on the base layer remain visible.
		for (int i = (int)SpriteLayers.color1; i <= (int)SpriteLayers.skin; i++)
		{
			GetRenderer(i).enabled = false;
		}
		GetRenderer((int)SpriteLayers.baseLayer).sprite = sprite;
	}

	public static Animations CreateAnimations(Player.PlayerTypes type)
	{
		// Types without a case, including undefined, get the generic Animations.
		switch (type)
		{
			case Player.PlayerTypes.Eggman:
				return new FootballAnimations();
			case Player.PlayerTypes.Hockeyman:
				return new HockeyAnimation();
			case Player.PlayerTypes.Soccerman:
				return new SoccerAnimations();
			case Player.PlayerTypes.Rollergirl:
				return new RollerAnimation();
			case Player.PlayerTypes.Basketman:
				return new BasketballAnimations();
			case Player.PlayerTypes.Batsman:
				return new BaseballAnimations();
			default:
				return new Animations();
		}
	}

	#region Unity API

	public override void Start()
	{
	}

	public override void FixedUpdate()
	{
	}

	public override void Update()
	{
		// While paused the timer stops, so animations resume where they left off.
		if (GameGlobal.SceneScript != null && GameGlobal.SceneScript.Paused)
		{
			return;
		}

		// The timer advances before the Player check, so time keeps counting even before a Player
		// is attached.
		animationTimer += Time.deltaTime;

		//Handling an edge condition where the sprites try and update before Player is there to provide the animation data
		if (Player == null)
		{
			return;
		}

		DebugAnimationState = AnimationState;

		//record what sprite should be shown, draw it
		if (Player.HasBall)
		{
			animationRingTimer += Time.deltaTime;
			// The ring frame cycles 1 to 6 at ten steps per second of carry time; for example,
			// 0.73 s gives 7.3 mod 6 = 1.3, truncated to 1, plus 1, so "Ring_Back_2" is shown.
			frame = (int)((animationRingTimer*10) % 6) +1;
			GetRenderer((int)SpriteLayers.ballCarrierHighlightBack).sprite = GameResources.GetSprite("Ring_Back_" + frame);
			GetRenderer((int)SpriteLayers.ballCarrierHighlightFront).sprite = GameResources.GetSprite("Ring_Front_" + frame);
		}
		// frame is then overwritten with the body animation number, which the ball-handling
		// lookups below use.
		frame = UpdateAnimation();
		setSpriteDirection(Player.AimDirection);

		base.Update();

		//Updating the ball needs to be done after the sprite's direction is updated
		if (Player.HasBall)
		{
			Player.Ball.transform.eulerAngles = Player.transform.eulerAngles;

			updateBall(Time.deltaTime, Player.GetBallHandlingPosition(frame, flipX), Player.IsBallInFront(frame), Player.GetBallHandlingRotation(frame, flipX));
		}
		else
		{
			// Without the ball, both ball layers are hidden.
			GetSprite((int)SpriteLayers.ballBehind).SetActive(false);
			GetSprite((int)SpriteLayers.ballInFront).SetActive(false);
		}
	}

	private void LateUpdate()
	{
		if (Player != null)
		{
			//Update Pos Indicator locations (and active state), get ready to draw everything
			bool drawAiming = false;
			GameObject passGo = GetSprite((int)SpriteLayers.passIcon);
			if (passGo != null)
			{
				if (Player.CanPass)
				{
					try
					{
						// Places the icon just above the receiver's shadow with the receiver's
						// ballBehind sorting order. Any exception, such as a missing receiver,
						// only logs a warning and leaves the icon as it was.
						passGo.transform.position = new Vector3(Player.PassToPlayer.GetShadow().transform.position.x, 0f, Player.PassToPlayer.GetShadow().transform.position.z + 0.08f);
						GetRenderer((int)SpriteLayers.passIcon).sortingOrder = Player.PassToPlayer.GetRenderer((int)SpriteLayers.ballBehind).sortingOrder;
						passGo.SetActive(true);
					}
					catch (System.Exception)
					{
						Debug.LogWarning(string.Format("woops pass icon: {0}, {1} ", Player, Player.PassToPlayer));
					}
				}
				else
				{
					passGo.SetActive(false);
				}
			}
			GameObject aimGo = GetSprite((int)SpriteLayers.aimIcon);
			if (Player.IsAiming)
			{
				drawAiming = true;
				aimGo.transform.position = new Vector3(Player.GetShadow().transform.position.x, 0f, Player.GetShadow().transform.position.z + 0.08f);
				aimGo.SetActive(true);

				//rotate arrow and set the correct sprite
				float angle = 0f;
				if (Player.CanPass)
				{
					// The arrow points at the pass target when one exists, and otherwise along
					// AimDirection.
					Vector2 directionOfPlayerReceivingPass = new Vector2(Player.PassTo.x - Player.transform.position.x,
						Player.PassTo.z - Player.transform.position.z);

					// Atan2(x, z) measures the angle from +Z toward +X, in the range -π..π.
					angle = Mathf.Atan2(directionOfPlayerReceivingPass.x, directionOfPlayerReceivingPass.y);
				}
				else
				{
					angle = Mathf.Atan2(Player.AimDirection.x, Player.AimDirection.y);
				}

				// Charge sets the arrow count: up to 0.5 gives 1, above 0.5 gives 2, and 1 or more
				// gives 3, which also switches to the charged shot's vertical component.
				string numArrows = "1";

				float chargePercent = Player.GetShotChargePercent();
				float trueShotVectorY = Player.QuickShotVector().y * Player.QuickShotPower;

				if(chargePercent > 0.3f)
				{
					numArrows = "1";

					if(chargePercent > 0.5f)
					{
						numArrows = "2";

						if (chargePercent >= 1f)
						{
							numArrows = "3";
							trueShotVectorY = Player.ChargeShotVector().y * Player.ChargeShotPower;
						}
					}
				}
				// When the shot's vertical component times power exceeds 250, the "-angle" arrow
				// set is used, e.g. "arrows-angle3_4".
				if (trueShotVectorY > 250f)
				{
					numArrows = "-angle" + numArrows;
				}

				// Maps the angle into 16 sectors, and adding 32 keeps the sum non-negative before
				// the modulo. Example: π/2 gives 4, -π/2 gives -4 + 32 = 28, mod 16 = 12, and ±π
				// both give 8.
				int arrowSpriteIndex = (32 + (int)(16 * (angle / (2 * Mathf.PI)))) % 16;
				GetRenderer((int)SpriteLayers.aimIcon).sprite = GameResources.GetSprite("arrows" + numArrows + "_" + arrowSpriteIndex);

				//Hide the ball carrier rings if they are aiming
				GetSprite((int)SpriteLayers.ballCarrierHighlightBack).SetActive(false);
				GetSprite((int)SpriteLayers.ballCarrierHighlightFront).SetActive(false);
			}
			else
			{
				aimGo.SetActive(false);
			}

			float alpha = 1f;

			// The user's icon is placed 0.76 below the base layer on Z.
			Player.User.UpdateIcon(this.Player, new Vector3(GetSprite((int)SpriteLayers.baseLayer).transform.position.x,
				0f,
				GetSprite((int)SpriteLayers.baseLayer).transform.position.z - .76f), 
				GetSprite((int)SpriteLayers.baseLayer).transform.position.z - .76f, 
				GetSprite((int)SpriteLayers.baseLayer).transform.position.z - .76f);
            drawTurboMeter();

			if (alpha != playerAlpha)
			{
				setPlayerAlpha(alpha);
			}

			//Draw Rings Under character
			if (Player.HasBall && !drawAiming)
			{
				GameObject goBehind = GetSprite((int)SpriteLayers.ballCarrierHighlightBack);
				// Rings sit 0.48 below the base layer on Z, and the front ring copies the back
				// ring's position.
				goBehind.transform.position = new Vector3(GetSprite((int)SpriteLayers.baseLayer).transform.position.x, 0f, GetSprite((int)SpriteLayers.baseLayer).transform.position.z - .48f);
				goBehind.SetActive(true);

				GameObject goFront = GetSprite((int)SpriteLayers.ballCarrierHighlightFront);
				goFront.transform.position = goBehind.transform.position;
				goFront.SetActive(true);
			}
			else
			{
				GetSprite((int)SpriteLayers.ballCarrierHighlightBack).SetActive(false);
				GetSprite((int)SpriteLayers.ballCarrierHighlightFront).SetActive(false);
			}

			SpriteRenderer prevSprite = GetRenderer((int)SpriteLayers.outline);
			// Body layers are restacked upward from the outline's order or the override. For
			// example, 100 gives base 101, color1 102, color2 103, skin 104, color1Shine 105 and
			// color2Shine 106, so the shines draw above the skin.
			int sortingOrder = hasSortingOrderOverride ? sortingOrderOverride : prevSprite.sortingOrder;

			prevSprite = GetRenderer((int)SpriteLayers.baseLayer);
			prevSprite.sortingOrder = ++sortingOrder;

			prevSprite = GetRenderer((int)SpriteLayers.color1);
			prevSprite.sortingOrder = ++sortingOrder;

			prevSprite = GetRenderer((int)SpriteLayers.color2);
			prevSprite.sortingOrder = ++sortingOrder;

			prevSprite = GetRenderer((int)SpriteLayers.skin);
			prevSprite.sortingOrder = ++sortingOrder;

			prevSprite = GetRenderer((int)SpriteLayers.color1Shine);
			prevSprite.sortingOrder = ++sortingOrder;

			prevSprite = GetRenderer((int)SpriteLayers.color2Shine);
			prevSprite.sortingOrder = ++sortingOrder;
		}
	}

	/// <summary>
	/// Keeps each renderer's RGB, replaces its alpha, and skips renderers that do not exist.
	/// </summary>
	private void setPlayerAlpha(float alpha)
	{
		SpriteRenderer sr;
		Color currColor;
		for (int i = 0; i <= (int)SpriteLayers.END; i++)
		{
			sr = GetRenderer(i);
			if (sr != null)
			{
				currColor = sr.color;
				sr.color = new Color(currColor.r, currColor.g, currColor.b, alpha);
			}
		}

		playerAlpha = alpha;
	}

    /// <summary>
    /// Shows a stamina bar above the player: turboMeter and turboBg stay full size, while the
    /// turboEmpty layer is scaled to the stamina fraction.
    /// </summary>
    private void drawTurboMeter()
    {
        GameObject parentGO = GetSprite((int)SpriteLayers.baseLayer);

        //Height is set here by: meter height = player.height*.rat
        Vector3 pos = new Vector3(parentGO.transform.position.x, 0f, parentGO.transform.position.z + Player.Height * 0.7f);
        GameObject background = GetSprite((int)SpriteLayers.turboMeter);
        background.transform.position = pos;
        GameObject backgroundEmpty = GetSprite((int)SpriteLayers.turboBg);
        backgroundEmpty.transform.position = pos;
        SpriteRenderer backgroundRenderer = GetRenderer((int)SpriteLayers.turboMeter);
        GameObject meter = GetSprite((int)SpriteLayers.turboEmpty);

        // Hidden while paused or when stamina is above 99 percent.
        if (GameGlobal.SceneScript.Paused || Player.StaminaPercent > 0.99f)
        {
            background.SetActive(false);
            backgroundEmpty.SetActive(false);
            meter.SetActive(false);
            return;
        }

        float width = background.transform.localScale.x;
        SpriteRenderer sr = GetRenderer((int)SpriteLayers.turboEmpty);

        // Example: width 1 and stamina 0.437 give 0.437, times 50 is 21.85, truncated to 21, so
        // 0.42; anything below 0.14 becomes 0.
        float newWidth = Player.StaminaPercent * width;
        if(newWidth < 0.14f)
        {
            newWidth = 0f;
        }
        meter.transform.localScale = new Vector3((int)(newWidth * 50f) / 50f, meter.transform.localScale.y, meter.transform.localScale.z);
        meter.transform.position = new Vector3(meter.transform.position.x - backgroundRenderer.bounds.size.x * .5f, pos.y, pos.z);

        background.SetActive(true);
        backgroundEmpty.SetActive(true);
        meter.SetActive(true);
    }

	private void drawPlayerSpriteInBubble(Vector3 playerPosition, Vector3 bubblePosition)
	{
		for (int i = (int)SpriteLayers.ballBehind; i <= (int)SpriteLayers.ballInFront; i++)
		{
			GetSprite(i).transform.position = playerPosition;
		}
		GetSprite((int)SpriteLayers.turboEmpty).transform.position = playerPosition;

		SpriteRenderer background = GetRenderer((int)SpriteLayers.turboMeter);
		GetSprite((int)SpriteLayers.turboMeter).transform.position = new Vector3(playerPosition.x + background.bounds.size.x * .5f, playerPosition.y, playerPosition.z);
	}

	#endregion Unity API
}
