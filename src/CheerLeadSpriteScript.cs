/*
 * Draws a cheerleader from five layers, each looked up by a fixed cheer- key plus a frame number.
 * Init builds them in enum order, so a layer's value equals its renderer index. It tints the base
 * white, the hair from a random list and the skin with the drawn tone, then creates the cheer
 * animation table. Each unpaused Update sets the state from the stun flag, advances this sprite's
 * own timer, and loads the same frame number into every layer before the inherited update runs.
 */
using System;
using System.Linq;
using UnityEngine;
// ReSharper disable All
/// <summary>
/// Used to update all sprites of a cheerleader
/// </summary>
public class CheerLeadSpriteScript : NpcSpriteScript
{
	/// <summary>
	/// Order must match creation order; END only counts the layers.
	/// </summary>
	public enum CheerSpriteLayers
	{
		baseLayer,
		c1,
		c2,
		hair,
		skin,
		END
	}

	public override string SpriteName { get { return "cheer-base"; } }

	private GameObject createSpriteLayer(CheerSpriteLayers layer)
	{
		GameObject go = createSpriteLayerGameObject();
		go.transform.localScale = Vector3.one * Scale;
		go.transform.Rotate(new Vector3(90, 0, 0));
		SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
		sr.name = this.SpriteName + " " + layer.ToString() + " sprite";

		switch (layer)
		{
			case CheerSpriteLayers.baseLayer:
				sr.sprite = GameResources.GetSprite(this.SpriteName + "_0");
				break;
			case CheerSpriteLayers.c1:
				sr.sprite = GameResources.GetSprite("cheer-c1_0");
				break;
			case CheerSpriteLayers.c2:
				sr.sprite = GameResources.GetSprite("cheer-c2_0");
				break;
			case CheerSpriteLayers.hair:
				sr.sprite = GameResources.GetSprite("cheer-hair_0");
				break;
			case CheerSpriteLayers.skin:
				sr.sprite = GameResources.GetSprite("cheer-skin_0");
				break;
			default:
				break;
		}
		return go;
	}

	private void updateAnimation()
	{
		if (animation == null)
		{
			return;
		}

		CheerSpriteLayers layer;
		SpriteRenderer renderer;
		bool done = false;
		int frame = animation.GetFramePlayer(AnimationState, animationTimer, out done);
		// Unlike band members, every layer including the base follows the current state's frame.
		for (int i = (int)CheerSpriteLayers.baseLayer; i < (int)CheerSpriteLayers.END; i++)
		{
			layer = (CheerSpriteLayers)i;
			renderer = GetRenderer(i);

			switch (layer)
			{
				case CheerSpriteLayers.baseLayer:
					renderer.sprite = GameResources.GetSprite("cheer-base_" + frame);
					break;
				case CheerSpriteLayers.c1:
					renderer.sprite = GameResources.GetSprite("cheer-c1_" + frame);
					break;
				case CheerSpriteLayers.c2:
					renderer.sprite = GameResources.GetSprite("cheer-c2_" + frame);
					break;
				case CheerSpriteLayers.hair:
					renderer.sprite = GameResources.GetSprite("cheer-hair_" + frame);
					break;
				case CheerSpriteLayers.skin:
					renderer.sprite = GameResources.GetSprite("cheer-skin_" + frame);
					break;
			}
		}

		// Once the lookup reports done and StunTimer is zero or less, the state returns to
		// MoveDefense.
		if (done && Character.StunTimer <= 0.0f)
		{
			AnimationState = AnimationStates.MoveDefense;
		}
	}

	public override void Init(NPC npc, float scale)
	{
		name = SpriteName;
		Scale = scale;

		base.Init(npc, scale);
		OffsetZ = -0.25f;
		SpriteOffsetY = 0.4f;


		CheerSpriteLayers spriteLayer;
		RacismPrevention.SkinHair randomSkinHairColors = RacismPrevention.RandomSkinHairColor();

		for (int i = 0; i < (int)CheerSpriteLayers.END; i++)
		{
			spriteLayer = (CheerSpriteLayers)i;
			GameObject layerGameObject = createSpriteLayer(spriteLayer);
			AddSprite(layerGameObject);
			SpriteRenderer sr = this.GetRenderer(i);
			switch (spriteLayer)
			{
				case CheerSpriteLayers.baseLayer:
					sr.sprite = GameResources.GetSprite("cheer-base_" + 0);
					sr.color = Color.white;
					break;
				case CheerSpriteLayers.hair:
					sr.sprite = GameResources.GetSprite("cheer-hair_" + 0);
					// Random.Range with ints excludes the max, so any index of HairColors can be
					// drawn.
					sr.color = randomSkinHairColors.HairColors[UnityEngine.Random.Range(0, randomSkinHairColors.HairColors.Count)];
					break;
				case CheerSpriteLayers.skin:
					sr.sprite = GameResources.GetSprite("cheer-skin_" + 0);
					sr.color = randomSkinHairColors.SkinTone;
					break;
			}
		}

		animation = new NPC_CheerAnimations();
		animation.Init();
	}

	public void SetTeam(bool isHomeTeam)
	{
		SpriteRenderer renderer = GetRenderer(((int)CheerSpriteLayers.c1));

		renderer = GetRenderer(((int)CheerSpriteLayers.c2));
	}

	public override void Update()
	{
		// While paused the timer does not advance, so the animation resumes where it stopped.
		if (GameGlobal.SceneScript.Paused)
			return;

		if (!Character.Stunned)
		{
			AnimationState = AnimationStates.MoveDefense;
		}
		else
		{
			AnimationState = AnimationStates.Stunned;
		}
		// Each cheerleader counts its own time from zero rather than reading a shared clock.
		animationTimer += Time.deltaTime;
		updateAnimation();

		base.Update();
	}

	/// <summary>
	/// Empty override: no late-frame work is done, and the inherited LateUpdate body is not run.
	/// </summary>
	public override void LateUpdate()
	{
	}
}
