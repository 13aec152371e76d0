/*
 * Holds a player's current gameplay action and animation state, and moves the animation state
 * machine forward once per call to UpdateAnimation. Each update first gets the frame for the
 * current state from Animations. If a player is attached, it then picks a movement or idle pose
 * while the player is Chilling. When a one-shot animation ends, it chains the next step: QuickShot
 * leads to QuickShotJump (the player jumps), then to QuickShotShoot (the ball is shot), then to
 * IdleDefense, and the charge shot goes through the same steps. Set records the action and state
 * together, and the player's animation timer is reset only when the state really changes.
 */
using System;
using UnityEngine;

public class AnimationActionManager
{
	public enum Actions
	{
		Chilling,
		Charging,
		Shooting,
		Passing,
		Fighting,
		Stunned,
		KnockedDown,
		Losing,
	}

	private Actions action;
	private CharacterSpriteScript.AnimationStates animationState;
	private Animations animation;
	/// <summary>
	/// This may be null. In that case UpdateAnimation only reports frames and never changes state.
	/// </summary>
	public Player player;

	public AnimationActionManager(Player player, Animations animation)
	{
		this.player = player;
		this.animation = animation;
	}

	public Actions Action {get{return action;}}
	public CharacterSpriteScript.AnimationStates AnimationState {get{return animationState;}}

	/// <summary>
	/// The timer is reset only on a real change, so calling Set every frame with the same state
	/// keeps the animation running from its current frame instead of restarting it. With no player,
	/// the new state is still recorded.
	/// </summary>
	private void setAnimationState(CharacterSpriteScript.AnimationStates animationState)
	{
		if (this.animationState != animationState && player != null)
		{
			player.ResetAnimationTimer();
		}

		this.animationState = animationState;
	}


	public void Set(Actions action, CharacterSpriteScript.AnimationStates animationState)
	{
		this.action = action;
		setAnimationState(animationState);
	}


	/// <summary>
	/// The frame and animationOver reflect the state as it was on entry. Any transition made
	/// further down affects the next call only. The animation used here is the parameter, not the
	/// stored field.
	/// </summary>
	public void UpdateAnimation(Animations animation, float animationTimer, out int frame, out bool animationOver)
	{
		animationOver = false;
		frame = animation.GetFramePlayer(this.AnimationState,animationTimer, out animationOver);

		if (player == null)
		{
			return;
		}

		// A Winner pose is left alone so the celebration is not overwritten by a movement or idle
		// pose.
		if (player.CurrentAction == Actions.Chilling && animationState != CharacterSpriteScript.AnimationStates.Winner)
		{
			// A turbo boost takes priority over a dash boost. For example, TurboBoost 0, DashBoost
			// 3 and DashBoostAmount 4 compare 3 > 2, which picks a moving pose even with no stick
			// input.
			float turboDashBoost = player.TurboBoost > 0 ? player.TurboBoost : player.DashBoost;
			float turboDashAmt = player.TurboBoost > 0 ? player.TurboBoostAmount * 0.5f : player.DashBoostAmount * 0.5f;
			
			bool setAnimState = false;
			if ((GameGlobal.SceneScript.AutoMove && player.Destination != null) || (player.MoveDirection.x != 0 || player.MoveDirection.y != 0) || turboDashBoost > turboDashAmt)
			{
				// Any positive boost counts as dashing here, even one below the half-amount
				// threshold used above.
				bool isDashing = player.TurboBoost > 0 || player.DashBoost > 0;
				Set(Actions.Chilling, player.HasBall ? (isDashing ? CharacterSpriteScript.AnimationStates.TurboOffense : CharacterSpriteScript.AnimationStates.MoveOffense) : (isDashing ? CharacterSpriteScript.AnimationStates.TurboDefense : CharacterSpriteScript.AnimationStates.MoveDefense));
				setAnimState = true;
			}

			// QuickShotStart and PassStart are kept so that standing still does not cancel the
			// start of a shot or a pass.
			if (!setAnimState && (animationState != CharacterSpriteScript.AnimationStates.QuickShotStart && animationState != CharacterSpriteScript.AnimationStates.PassStart))
			{
				Set(Actions.Chilling, player.HasBall ? CharacterSpriteScript.AnimationStates.IdleOffense : CharacterSpriteScript.AnimationStates.IdleDefense);
			}
		}


		if (animationOver)
		{
			switch(this.AnimationState)
			{
			// If the ball was lost during the wind-up, the chain stops and the player drops to
			// IdleDefense instead of jumping.
			case CharacterSpriteScript.AnimationStates.QuickShot:
				if (player.HasBall)
				{
					Set(Actions.Shooting, CharacterSpriteScript.AnimationStates.QuickShotJump);
					player.Jump(player.QuickShotJump);	
				}
				else
				{
					Set(Actions.Chilling, CharacterSpriteScript.AnimationStates.IdleDefense);
				}
				break;
			case CharacterSpriteScript.AnimationStates.QuickShotJump:
				if (player.HasBall)
				{
					Set(Actions.Shooting, CharacterSpriteScript.AnimationStates.QuickShotShoot);
					player.ShootBall(false);
				}
				else
				{
					Set(Actions.Chilling, CharacterSpriteScript.AnimationStates.IdleDefense);
				}
				break;
			case CharacterSpriteScript.AnimationStates.ChargeShot:
				if (player.HasBall)
				{
					Set(Actions.Shooting, CharacterSpriteScript.AnimationStates.ChargeShotJump);
					player.Jump(player.ChargeShotJump);						
				}
				else
				{
					Set(Actions.Chilling, CharacterSpriteScript.AnimationStates.IdleDefense);
				}
				break;
			case CharacterSpriteScript.AnimationStates.ChargeShotJump:
				if (player.HasBall)
				{
					Set(Actions.Shooting, CharacterSpriteScript.AnimationStates.ChargeShotShoot);
					player.ShootBall(true);
				}
				else
				{
					Set(Actions.Chilling, CharacterSpriteScript.AnimationStates.IdleDefense);
				}
				break;
			case CharacterSpriteScript.AnimationStates.QuickShotShoot:
			case CharacterSpriteScript.AnimationStates.ChargeShotShoot:
				Set(Actions.Chilling, CharacterSpriteScript.AnimationStates.IdleDefense);
				break;
			case CharacterSpriteScript.AnimationStates.Pass:
				player.PassBall();
				Set(Actions.Chilling, CharacterSpriteScript.AnimationStates.IdleDefense);
				break;
			// Without a ball, the method returns and the state stays PreDunk, so this check runs
			// again on each later update while the animation reports that it is over.
			case CharacterSpriteScript.AnimationStates.PreDunk:
				if (player == null || player.Ball == null)
				{
					return;
				}
				GameGlobal.SceneScript.SlamDunk(player, player.Ball);
				Set(Actions.Chilling, CharacterSpriteScript.AnimationStates.IdleDefense);
				break;
			default:
				// A stun is cleared only when a finished animation and an expired StunTimer happen
				// in the same update.
				if (player.WasStunned && player.StunTimer <= 0)
				{
					player.WasStunned = false;
					Set(Actions.Chilling, CharacterSpriteScript.AnimationStates.IdleDefense);
				}
				break;
			}
		}

		// This check runs whether or not the animation has finished. StealFight ends as soon as
		// the player's attack animation timer has run out. The HitOver flag makes Halt run only
		// once per hit.
		switch(AnimationState)
		{
		case CharacterSpriteScript.AnimationStates.StealFight:
			if (player.AttackAnimationReset)
			{
				Set(Actions.Chilling, CharacterSpriteScript.AnimationStates.IdleDefense);
				if (!player.HitOver)
				{
					player.HitOver = true;
					player.Halt ();
				}
			}
			break;
		}
	}




}
