using UnityEngine;
using System.Collections.Generic;

// on a goal's "3D GOAL-MASTER" (renamed "goalScript object"), a child of the goal TeamManager places at the end of the
// field. Gives the goal's points, in world space, from the goal's place: the goal stands unrotated, the home goal at
// the left end facing the field (+x), the away goal at the right end facing -x; the net's mouth is in front of the
// goal's centre, the hoop over it, the field goal's uprights above. Near is the camera's side (-z), far the back (+z).
// Also drives the goal's 2D display ("2D/GOAL SPRITES HOME|AWAY": net, rim, lights) and its sounds.
public class GoalScript : MonoBehaviour
{
	private const float NET_FRONT_X = 1f;			// the net's mouth, in front of the goal's centre
	private const float NET_HALF_WIDTH = 0.8f;
	private const float NET_HEIGHT = 0.8f;
	private const float HOOP_X = 0.6f;
	private const float HOOP_Y = 1.3f;
	private const float FIELD_GOAL_Y = 2.2f;
	private const float SCORE_POINT_X = 2.2f;		// where defenders stand, in front of each post

	private const float SWISH_TIME = 0.5f;
	private const int SWISH_FRAMES = 5;
	private const float RIM_TIME = 0.3f;
	private const int RIM_FRAMES = 3;
	private const float LIGHTS_TIME = 2f;

	public GameObject Goalie;

	private Transform goal;
	private float side;
	private SpriteRenderer net;
	private SpriteRenderer rim;
	private SpriteRenderer lights;
	private AudioSource swishSound;
	private AudioSource rimSound;
	private float swishTimer;
	private float rimTimer;
	private float lightsTimer;

	// a point given in the goal's own frame (x toward the field)
	private Vector3 point(float x, float y, float z)
	{
		return goal.TransformPoint(new Vector3(x * side, y, z));
	}

	public Vector3 CenterPoint { get { return goal.position; } }
	public Vector3 HoopPoint { get { return point(HOOP_X, HOOP_Y, 0f); } }
	public Vector3 FieldGoalCenterPoint { get { return point(0f, FIELD_GOAL_Y, 0f); } }
	public Vector3 NetGoalCenterPoint { get { return point(NET_FRONT_X, 0f, 0f); } }
	public Vector3 NetGoalNear { get { return point(NET_FRONT_X, 0f, -NET_HALF_WIDTH); } }
	public Vector3 NetGoalFar { get { return point(NET_FRONT_X, 0f, NET_HALF_WIDTH); } }
	public Vector3 ScorePointNear { get { return point(SCORE_POINT_X, 0f, -NET_HALF_WIDTH); } }
	public Vector3 ScorePointFar { get { return point(SCORE_POINT_X, 0f, NET_HALF_WIDTH); } }

	// where the CPU aims a shot: the middle of the net's mouth, then halfway to each post
	public List<Vector3> AiShotTargets
	{
		get
		{
			return new List<Vector3>
			{
				point(NET_FRONT_X, NET_HEIGHT * 0.5f, 0f),
				point(NET_FRONT_X, NET_HEIGHT * 0.5f, -NET_HALF_WIDTH * 0.5f),
				point(NET_FRONT_X, NET_HEIGHT * 0.5f, NET_HALF_WIDTH * 0.5f),
			};
		}
	}

	// scale: the 2D sprites' scale; offsetY: the height of the 2D plane
	public void Init(bool isHomeTeam, float scale, float offsetY)
	{
		goal = transform.parent;
		side = isHomeTeam ? 1f : -1f;

		swishSound = goal.Find("SFX Swish").GetComponent<AudioSource>();
		rimSound = goal.Find("SFX Rim").GetComponent<AudioSource>();

		Transform sprites = GameObject.Find("2D/GOAL SPRITES " + (isHomeTeam ? "HOME" : "AWAY")).transform;
		sprites.position = new Vector3(goal.position.x, offsetY, sprites.position.z);
		sprites.localScale = Vector3.one * scale;
		net = sprites.Find("net").GetComponent<SpriteRenderer>();
		rim = sprites.Find("rim").GetComponent<SpriteRenderer>();
		lights = sprites.Find("lights").GetComponent<SpriteRenderer>();
		net.sprite = GameResources.GetSprite("goal-net_0");
		rim.sprite = GameResources.GetSprite("goal-rim_0");
		lights.sprite = GameResources.GetSprite("goal-lights_0");
	}

	private void playSound(AudioSource sound)
	{
		sound.volume = GlobalOptions.SoundVolumeLevel;
		sound.Play();
	}

	// the ball dropped through the hoop: the net swings
	public void Swish()
	{
		swishTimer = SWISH_TIME;
		playSound(swishSound);
	}

	// the ball hit the rim: the rim rattles
	public void RimShot()
	{
		rimTimer = RIM_TIME;
		playSound(rimSound);
	}

	// a score: the goal's lights flash
	public void SetScored()
	{
		lightsTimer = LIGHTS_TIME;
	}

	// frame of an animation that runs from frame 1 to frames while the timer counts down from time, then rests on 0
	private static int frame(float timer, float time, int frames)
	{
		return timer > 0f ? 1 + (int)((1f - timer / time) * frames) % frames : 0;
	}

	private void Update()
	{
		swishTimer = Mathf.Max(0f, swishTimer - Time.deltaTime);
		rimTimer = Mathf.Max(0f, rimTimer - Time.deltaTime);
		lightsTimer = Mathf.Max(0f, lightsTimer - Time.deltaTime);

		net.sprite = GameResources.GetSprite("goal-net_" + frame(swishTimer, SWISH_TIME, SWISH_FRAMES));
		rim.sprite = GameResources.GetSprite("goal-rim_" + frame(rimTimer, RIM_TIME, RIM_FRAMES));
		lights.sprite = GameResources.GetSprite("goal-lights_" + (lightsTimer > 0f && (int)(lightsTimer * 10f) % 2 == 0 ? 1 : 0));
	}
}
