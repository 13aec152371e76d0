/*
 * Base for animated character sprites: holds the shared animation state list, per-character timers
 * and the animation table, and creates layer objects under the 2D scene object. It keeps the held
 * ball on the side the sprite faces. After positioning in each Update, it blinks the sprites while
 * the character is invincible.
 */
using UnityEngine;

public abstract class CharacterSpriteScript : BaseSpriteScript
{
	public enum AnimationStates
	{
		IdleDefense,
		IdleOffense,
		MoveDefense,
		TurboDefense,
		MoveOffense,
		TurboOffense,
		QuickShotStart,
		QuickShot,
		QuickShotJump,
		QuickShotShoot,
		ChargeShotCharge,
		ChargeShot,
		ChargeShotJump,
		ChargeShotShoot,
		StealFight,
		Stunned,
		KnockedDown,
		PassStart,
		Pass,
		Winner,
		Loser,
		TipOff,
		PreDunk,
		Jump,
		GoalieSwipe,
	}

	protected float genericTimer;
	protected float animationTimer;
	protected float animationRingTimer;
	protected Animations animation;
	public Character Character;

	public Animations Animation { get { return animation; } }
	/// <summary>
	/// Uses the same parent and layer as the shadow made in BaseSpriteScript.Init.
	/// </summary>
	protected GameObject createSpriteLayerGameObject()
	{
		return new GameObject()
		{
			transform = {
				parent = GameObject.Find("2D").transform,
			},
			layer = LayerMask.NameToLayer("2D SPRITES"),
		};
	}

	protected override bool setSpriteDirection(Vector2 direction)
	{
		var wasFlipped = base.setSpriteDirection(direction);
		//make sure the ball is on the same side as the player.
		if (spriteFlipped)
		{
			//if the ball is already on the opposite side do nothing
			if (Character.BallLocation.x != -Character.BallLocationX)
			{
				wasFlipped = true;
				Character.BallLocation = new Vector3(-Character.BallLocationX, 0, Character.BallLocationY);
			}
		}
		else
		{
			if (Character.BallLocation.x != Character.BallLocationX)
			{
				wasFlipped = true;
				Character.BallLocation = new Vector3(Character.BallLocationX, 0, Character.BallLocationY);
			}
		}

		// True also when only the ball side was corrected, with no sprite flip.
		return wasFlipped;
	}

	public override void Update()
	{
		genericTimer += Time.deltaTime;
		base.Update();
		if (Character.IsInvincible)
		{
			// Toggles every 0.1 s of genericTimer: 0.25 gives 2 and the sprites show, while 0.35
			// gives 3 and they hide with the shadow kept visible.
			int evenOrOdd = (int)(genericTimer * 10) % 2;
			if (evenOrOdd == 0)
			{
				if (Character.gameObject.activeInHierarchy)
				{
					SetActive(true);
				}
			}
			else
			{
				SetActive(false);
				Shadow.SetActive(true);
			}
		}
		else if (Character.gameObject.activeInHierarchy)
		{
			SetActive(true);
		}
	}

	protected abstract void updateBall(float deltaTime, Vector3 ballHandlingPosition, bool isInFront, Vector3 ballHandlingRotation);
}
