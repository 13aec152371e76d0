/*
 * Draws a marching band member from four sprite layers and animates them from its supervisor's
 * AnimationTimer. Init sets Scale before the base Init and builds one layer per enum value in
 * order, so each value is also that layer's renderer index. It then tints hair and skin from one
 * random draw, creates the animation table and picks a fixed facing. Each unpaused Update chooses
 * the state from the stun flag and Special, swaps every layer's frame, applies the facing and runs
 * the inherited Update. LateUpdate reorders the layers once the character is past z 2.8.
 */
using System;
using System.Linq;
using UnityEngine;

public class BandMemberSpriteScript : NpcSpriteScript
{
	/// <summary>
	/// Values double as sprite indices and as the layer part of each frame key; END only counts the
	/// layers and must stay last.
	/// </summary>
	public enum BandMemberSpriteLayers
	{
		legs,
		torso,
		hair,
		skin,
		END
	}

	public string GenderChar = string.Empty;
	/// <summary>
	/// Set once in Init to (1,0) or (-1,0) and reapplied every Update, so a member keeps one facing
	/// for its lifetime.
	/// </summary>
	private Vector2 directionFlip;

	public bool Special;
	public MarchingBandSupervisorScript.BandMemberTypes BandMemberType;

	public override string SpriteName { get { return string.Format("ssdt_{0}{1}", GenderChar, BandMemberType); } }

	private GameObject createSpriteLayer(BandMemberSpriteLayers layer)
	{
		GameObject go = createSpriteLayerGameObject();
		go.transform.localScale = Vector3.one * Scale;
		go.transform.Rotate(new Vector3(90, 0, 0));
		SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
		sr.name = this.SpriteName + " " + layer.ToString() + " sprite";
		sr.sprite = GameResources.GetSprite(this.SpriteName + "_" + layer.ToString() + "_0");

		return go;
	}

	private void updateAnimation()
	{
		if (animation == null)
		{
			return;
		}

		BandMemberSpriteLayers layer;
		SpriteRenderer renderer;
		bool done = false;
		int frame = animation.GetFramePlayer(AnimationState, animationTimer, out done);
		// Starts at torso; legs, value 0, are handled after the loop with their own frame choice.
		for (int i = (int)BandMemberSpriteLayers.torso; i < (int)BandMemberSpriteLayers.END; i++)
		{
			layer = (BandMemberSpriteLayers)i;
			renderer = GetRenderer(i);

			renderer.sprite = GameResources.GetSprite(string.Format("{0}_{1}_{2}", SpriteName, layer.ToString(), frame));
			GetSprite(i).SetActive(true);
		}
		layer = BandMemberSpriteLayers.legs;
		int legs = (int)layer;

		renderer = GetRenderer(legs);

		if (Character.Stunned)
		{
			renderer.sprite = GameResources.GetSprite(string.Format("{0}_{1}_{2}", SpriteName, layer.ToString(), frame));
		}
		else
		{
			// When not stunned, the legs take the TurboDefense frame at the same timer, so they
			// can run a different cycle from the upper body, whose state depends on Special.
			frame = animation.GetFramePlayer(AnimationStates.TurboDefense, animationTimer, out done);
			renderer.sprite = GameResources.GetSprite(string.Format("{0}_{1}_{2}", SpriteName, layer.ToString(), frame));
		}
		GetSprite(legs).SetActive(true);

		// done comes from the last lookup, which is the legs' TurboDefense lookup unless the
		// member is stunned.
		if (done && Character.StunTimer <= 0.0f)
		{
			AnimationState = CharacterSpriteScript.AnimationStates.MoveDefense;
		}
	}

	public override void HideBallCarrierHighlight()
	{
	}

	public override void Init(NPC npc, float scale)
	{
		name = SpriteName;
		Scale = scale;

		base.Init(npc, scale);
		OffsetZ = -0.25f;
		SpriteOffsetY = 0.76f;

		BandMemberSpriteLayers spriteLayer;
		RacismPrevention.SkinHair randomSkinHairColors = RacismPrevention.RandomSkinHairColor();

		for (int i = 0; i < (int)BandMemberSpriteLayers.END; i++)
		{
			spriteLayer = (BandMemberSpriteLayers)i;
			GameObject layerGameObject = createSpriteLayer(spriteLayer);
			AddSprite(layerGameObject);
			SpriteRenderer sr = this.GetRenderer(i);
			switch (spriteLayer)
			{
				case BandMemberSpriteLayers.hair:
					sr.color = randomSkinHairColors.HairColors[UnityEngine.Random.Range(0, randomSkinHairColors.HairColors.Count)];
					break;
				case BandMemberSpriteLayers.skin:
					sr.color = randomSkinHairColors.SkinTone;
					break;
			}
		}

		animation = new NPC_BandMemberAnimations();
		animation.Init();

		base.Update();

		Shadow.transform.position = new Vector3(-999, -999, -999);

		if (RandomUtility.Bool)
		{
			directionFlip = new Vector2(1, 0);
		}
		else
		{
			directionFlip = new Vector2(-1, 0);
		}
	}

	public override void Update()
	{
		if (GameGlobal.SceneScript.Paused)
			return;

		if (!Character.Stunned)
		{
			AnimationState = Special ? AnimationStates.MoveOffense : AnimationStates.MoveDefense;
		}
		else
		{
			AnimationState = AnimationStates.Stunned;
		}
		// Every member under one supervisor reads its AnimationTimer instead of counting its own
		// time.
		animationTimer = ((BandMember)Character).Supervisor.AnimationTimer;
		updateAnimation();

		setSpriteDirection(directionFlip);

		base.Update();
	}

	public override void LateUpdate()
	{
		// Orders become -906 to -903, with legs lowest and skin highest, all below the -900 given
		// to the shadow in BaseSpriteScript.Init.
		if (Character.transform.position.z > 2.8f)
		{
			for (int i = 0; i < (int)BandMemberSpriteLayers.END; i++)
			{
				gameObject.name = String.Format("{0}-{1}", SpriteName, (BandMemberSpriteLayers)i);
				SpriteRenderer sr = GetRenderer(i);

				if (sr != null)
				{
					sr.sortingOrder = -906 + i;
				}
			}
		}
	}
}
