/*
 * A fan in the stands who idles by swapping two sprites at random intervals while turning to face
 * the ball. After JumpOverRailing he plays two jump frames, then spawns a streaker at his x,
 * scatters three fading sprite particles and destroys himself. Everything stops while the scene is
 * paused.
 */
using UnityEngine;

public class StreakerFan : MonoBehaviour
{
	bool jumpStarted = false;

	/// <summary>
	/// True from the moment the jump starts, so Create skips a fan who is already jumping.
	/// </summary>
	public bool Jumped
	{
		get { return jumpStarted; }
	}

	protected SpriteRenderer shadyFool;

	Clock animClock = new Clock();
	int jumpFrame = 13;
	bool frame = false;

	void randoClock()
	{
		animClock.TimeUntilTick = Random.Range( 0.6f, 1.4f );
	}

	public void Init()
	{
		float scale = GameGlobal.SceneScript.Scale;

		shadyFool = gameObject.AddComponent<SpriteRenderer>();
		shadyFool.sprite = GameResources.GetSprite( "NPC_streaker_8" );
		shadyFool.sortingOrder = -910;

		gameObject.layer = LayerMask.NameToLayer( "2D SPRITES" );

		gameObject.transform.eulerAngles = new Vector3( 90, 0, 0 );
		// Fans left of x 0 keep a positive x scale, and the others are mirrored.
		gameObject.transform.localScale = new Vector3( ( gameObject.transform.position.x < 0 ? scale : -scale ), scale, scale );
	}

	public void JumpOverRailing()
	{
		jumpStarted = true;
		animClock.Reset();
		// Jump frames advance every 0.4 instead of at the idle interval of 0.6–1.4.
		animClock.TimeUntilTick = 0.4f;
	}

	void Update()
	{
		if ( GameGlobal.SceneScript.Paused )
		{
			return;
		}

		animClock.Update( Time.deltaTime );

		if ( animClock.Ticks > 0 )
		{
			if ( jumpStarted )
			{
				shadyFool.sprite = GameResources.GetSprite( "NPC_streaker_" + jumpFrame );
				++jumpFrame;
				animClock.Reset();

				// Frames 13 and 14 show on successive ticks; when jumpFrame reaches 15, the
				// streaker replaces the fan.
				if ( jumpFrame == 15 )
				{
					StreakerEvent streak = new StreakerEvent();
					streak.Init();
					streak.Streaker.transform.position = new Vector3( transform.position.x, 2, 1.3f );

					for ( int i = 17; i <= 19; ++i )
					{
						Particles.AddParticle(
							"NPC_streaker_" + i,
							0,
							new System.Collections.Generic.List<Particles.Behaviors>() { Particles.Behaviors.AlphaFade },
							0,
							transform.position,
							new Vector3( Random.Range( -.1f, .1f ), 0, Random.Range( -.1f, .1f ) ),
							GameGlobal.SceneScript.Scale,
							Color.white,
							shadyFool.sortingOrder,
							1f,
							RandomUtility.Bool
						);
					}


					// remove fan as he jumped onto the field and he's not this no more.
					UnityEngine.Object.Destroy( this.gameObject );
					// Returns right away because the object has just been destroyed.
					return;
				}
			}
			else
			{
				frame = !frame;
				shadyFool.sprite = GameResources.GetSprite( "NPC_streaker_" + ( ( frame ? 9 : 8 ) ) );
				randoClock();
				animClock.Reset();


				float x = Mathf.Abs(gameObject.transform.localScale.x);
				float z = gameObject.transform.localScale.z;

				// The x scale is positive when the ball is left of the fan and mirrored otherwise.
				gameObject.transform.localScale = new Vector3( ( GameGlobal.LastKnownBallPosition.x < gameObject.transform.position.x ? x : -x ), z, z );
			}
		}
	}
}
