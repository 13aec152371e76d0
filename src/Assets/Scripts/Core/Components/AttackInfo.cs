/*
 * Keeps per-player attack timers that Update counts down by the frame's deltaTime. Reset copies
 * the tuning values from Player, and Attack starts an attack only after the cooldown has run out.
 * Attacks made close together are grouped into sets: with AttacksInSet 3, calls one to three
 * succeed, and the fourth is refused and starts the longer TimeoutAfterAttackSet. The count goes
 * back to zero if more than 0.6 s passes between attacks.
 */
using UnityEngine;

public class AttackInfo
{
	public float attackLength;
	private float whiffPenalty;
	private float resetCounter;
	private float timeUntilNextAttack;
	private int attacksSoFar;

	private float animationResetTime;
	private float animationResetTimeLength;

	private float attackTime;

	public int AttacksInSet;
	public float TimeoutAfterAttack;
	public float TimeoutAfterAttackSet;
	public float TimeUntilAttackSetReset;

	public AttackInfo ()
	{

	}

	public bool AttackReady{ get { return timeUntilNextAttack <= 0; } }
	public bool AnimationReset{ get { return animationResetTime <= 0; } }
	public bool AttackOver{ get { return attackTime <= 0; } }

	public void Reset(Player p, float attackTime, float animationResetTimeLength)
	{
		// If FrozenDuringAttackTimeout is off, whiffPenalty keeps its earlier value, which starts
		// at 0.
		if (p.FrozenDuringAttackTimeout)
		{
			whiffPenalty = p.WhiffPenalty;
		}

		AttacksInSet = p.AttacksInSet ;
		TimeoutAfterAttackSet = p.TimeoutAfterAttackSet;
		TimeoutAfterAttack = p.TimeoutAfterAttack;
		TimeUntilAttackSetReset = .6f;

		attackLength = attackTime;
		this.attackTime = attackLength;
		this.animationResetTimeLength = animationResetTimeLength;
	}

	/// <summary>
	/// This takes back the whiffPenalty that Attack added to both timers, so a hit that connects is
	/// not penalized like a miss.
	/// </summary>
	public void HitSuccess()
	{
		timeUntilNextAttack -= whiffPenalty;
		animationResetTime -= whiffPenalty;
	}

	public bool Attack()
	{
		if (AttackReady)
		{
			resetCounter = 0;
			timeUntilNextAttack = TimeoutAfterAttack + whiffPenalty;
			animationResetTime = animationResetTimeLength + whiffPenalty;

			attacksSoFar++;
			attackTime = attackLength;
			// A set size of 0 or 1 turns sets off, so the long set timeout never applies.
			if (AttacksInSet <= 1)
			{
				attacksSoFar = 0;
			}

			if (attacksSoFar > AttacksInSet && AttacksInSet > 1)
			{
				timeUntilNextAttack = TimeoutAfterAttackSet;
				attacksSoFar = 0;
				return false;
			}

			return true;
		}

		return false;
	}

	public void Update(Player p, float deltaTime)
	{
		if (animationResetTime > 0)
		{
			animationResetTime -= deltaTime;
		}

		if (attackTime > 0)
		{
			attackTime -= deltaTime;
		}
		else if (AttackOver)
		{
			p.HitOver = true;
		}

		if (attacksSoFar > 0)
		{
			resetCounter += deltaTime;
			// resetCounter is set to zero on each successful Attack, so only a gap longer than
			// TimeUntilAttackSetReset ends the current set.
			if (resetCounter > TimeUntilAttackSetReset)
			{
				attacksSoFar = 0;
				resetCounter = 0;	
			}				
		}


		if (timeUntilNextAttack > 0)
		{
			timeUntilNextAttack -= deltaTime;
		}

	}
}
