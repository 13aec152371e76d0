using UnityEngine;

// the ball as drawn: layer 0 is the ball, its frame following the ball's spin; layer 1 (every ball but the credits'
// letters) is a highlight on the floor under the loose ball; and the shadow
public class BallSpriteScript : BaseSpriteScript
{
	private Ball ball;

	public Ball Ball { get { return ball; } }

	private GameObject createLayer(string layer, Sprite sprite)
	{
		GameObject go = new GameObject();
		go.name = "ball " + Id + " " + layer + " sprite";
		go.transform.parent = GameObject.Find("2D").transform;
		go.layer = LayerMask.NameToLayer("2D SPRITES");
		go.transform.localScale = Vector3.one * Scale;
		go.transform.Rotate(new Vector3(90, 0, 0));
		SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
		sr.sprite = sprite;
		return go;
	}

	public void Init(int id, Ball ball, float scale)
	{
		this.ball = ball;
		Id = id;
		Scale = scale;
		ShadowSprite = "shadow-med";
		Init();

		AddSprite(createLayer("ball", GameResources.GetBallFrame(ball.Type, ball.transform.eulerAngles)));
		if (ball.HasHighlight)
		{
			AddSprite(createLayer("highlight", GameResources.GetSprite("highlight")));
		}
	}

	public override void Update()
	{
		if (GetRenderer(0) == null)	// its sprites are gone (DestroyAll): the ball is being removed
		{
			return;
		}
		if (ball.HasAnimation)
		{
			GetRenderer(0).sprite = GameResources.GetBallFrame(ball.Type, ball.transform.eulerAngles);
		}
		SpriteOffsetY = transform.localScale.y * 0.5f;	// draw the ball at its centre's height

		base.Update();

		if (SpriteCount > 1)
		{
			GetSprite(1).transform.position = Shadow.transform.position;
		}
	}

	// everything but the ball itself: the highlight and the shadow
	public void HideLayers()
	{
		for (int i = 1; i < SpriteCount; i++)
		{
			GetSprite(i).SetActive(false);
		}
		Shadow.SetActive(false);
	}
}
