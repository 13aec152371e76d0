/*
 * Places a character's stacked sprite layers and its shadow on a flat 2D plane and sets their draw
 * order. Subclasses register layers with AddSprite, whose call order fixes each layer's index for
 * GetSprite, GetRenderer and sorting. Init creates the shadow and must run before SetActive. Each
 * update derives one position from the first layer, reuses it for all layers, turns the owner's
 * height into extra depth on the plane, and sorts by Id, layer index and z.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BaseSpriteScript : MonoBehaviour
{
	protected float height;
	protected bool spriteFlipped;
	private float offsetY;
	public float SpriteOffsetY;
	public float SpriteOffsetX;
	public int Id;
	public float DebugSpriteZ;
	public GameObject Shadow;
	protected int flipX = 1;
	public float OffsetZ = -0.24f;
	public bool Flippable = true;
	public string ShadowSprite = "shadow";
	public float Scale = 1;
	private List<GameObject> sprites = new List<GameObject>();
	private List<SpriteRenderer> renderers = new List<SpriteRenderer>();

	public Vector3 SpritePosition { get { return sprites[0].transform.position; } }

	Color getColorByFloorType()
	{
		switch (GameGlobal.ActiveGame.ValidFloorTypeForGame())
		{
			case ArenaScript.FloorTypes.Court:
				return new Color(0, 0, 0.1f, 0.4f);
			case ArenaScript.FloorTypes.Ice:
				return new Color(0.2f, 0.2f, 0.2f, 0.3f);
			case ArenaScript.FloorTypes.Turf:
				return new Color(0, 0, 0, 0.5f);
		}

		return new Color(0, 0, 0, 0.5f);
	}

	/// <summary>
	/// Example with z 1.0, OffsetZ -0.24, y 0.5, layer scale y 1 and SpriteOffsetY 0.76: posZ is
	/// 0.76 and the shadow z is 0.608-0.28 = 0.328. pos.y is 0.608 + 0.76*0.6 = 1.064, so each
	/// layer goes to z 0.784.
	/// </summary>
	void update()
	{
		float posZ = 0f;
		Vector3 pos = Vector3.zero;
		float scale = 0.8f;
		float bonus = 0.28f;
		float depth = 0.6f;
		bool firstDone = false;

		foreach (GameObject spr in sprites)
		{
			if (!firstDone)
			{
				pos.x = GetPixel(transform.position.x);
				posZ = GetPixel(transform.position.z + OffsetZ);
				pos.z = posZ * scale - bonus;
				pos.y = 0;

				if (Shadow != null)
				{
					Shadow.transform.position = new Vector3(
						pos.x,
						offsetY - 0.1f,
						pos.z);
				}
			}

			if (spr != null)
			{
				if (!firstDone)
				{
					// Height above the floor, snapped down to 1/50 and scaled by depth, is added
					// to the plane depth, so rising in y shifts the layers along z while the
					// shadow keeps its place.
					pos.y = posZ * scale + Mathf.Floor(((transform.position.y - (transform.localScale.y * .5f)) + SpriteOffsetY) * 50f) / 50f * depth;
					DebugSpriteZ = pos.y;
				}
				spr.transform.position = new Vector3(pos.x + SpriteOffsetX, offsetY, pos.y - bonus);
			}
			firstDone = true;
		}

		int i = -1;
		foreach (SpriteRenderer sr in renderers)
		{
			i++;
			if (sr != null)
				sr.sortingOrder = Mathf.Min(2998, (i + (Id * 10)) - GetSortOrderByZ(transform.position.z - height));
		}
	}

	public virtual void SetActive(bool active)
	{
		foreach (GameObject go in sprites)
		{
			go.SetActive(active);
			Shadow.SetActive(active);
			update();
		}
	}

	public GameObject GetSprite(int index)
	{
		if (index >= 0 && index < sprites.Count)
		{
			return sprites[index];
		}

		return null;
	}

	public void AddSprite(GameObject sprite)
	{
		sprites.Add(sprite);
		SpriteRenderer sr = sprite.GetComponent<SpriteRenderer>();

		renderers.Add(sr);

		if (sprite.transform.localScale.y > height)
		{
			height = sprite.transform.localScale.y;
		}
	}

	/// <summary>
	/// Copies only the sprite asset from the given object's renderer into the slot, adding a
	/// renderer if needed. null hides the slot and clears its sprite, and an out-of-range index
	/// does nothing.
	/// </summary>
	public void SetSprite(GameObject sprite, int index)
	{
		if (index >= 0 && index < sprites.Count)
		{
			if (sprite == null)
			{
				sprites[index].SetActive(false);
				if (renderers[index] != null)
				{
					renderers[index].sprite = null;
				}
			}
			else
			{

				renderers[index] = sprites[index].GetComponent<SpriteRenderer>();
				if (renderers[index] == null)
				{
					renderers[index] = sprites[index].AddComponent<SpriteRenderer>();
				}
				renderers[index].sprite = sprite.GetComponent<SpriteRenderer>().sprite;
				sprites[index].SetActive(true);
			}
		}
	}

	public int SpriteCount { get { return sprites.Count; } }

	public SpriteRenderer GetRenderer(int index)
	{
		if (renderers != null && index >= 0 && index < renderers.Count)
		{
			return renderers[index];
		}

		return null;
	}

	/// <summary>
	/// Flips only when x has the opposite sign to the current facing; an x of 0 keeps it. Abs on
	/// scale x stops repeated calls from toggling back.
	/// </summary>
	protected virtual bool setSpriteDirection(Vector2 direction)
	{
		if (!Flippable)
			return false;

		GameObject go;
		bool wasFlipped = false;
		if (direction.x < 0 && !spriteFlipped)
		{
			wasFlipped = true;
			flipX = -1;
			spriteFlipped = true;
		}
		else if (direction.x > 0 && spriteFlipped)
		{
			wasFlipped = true;
			flipX = 1;
			spriteFlipped = false;
		}
		if (wasFlipped == true)
		{
			for (int i = 0; i < SpriteCount; i++)
			{
				go = GetSprite(i);
				if (go != null)
				{
					go.transform.localScale = new Vector3(flipX * Mathf.Abs(GetSprite(i).transform.localScale.x), go.transform.localScale.y, go.transform.localScale.z);
				}
			}
		}

		return wasFlipped;
	}

	/// <summary>
	/// Scale must be set first, because the shadow's scale is multiplied by it; a scene object
	/// named 2D must exist to parent the shadow.
	/// </summary>
	public void Init()
	{
		GameObject go = GameObject.Find("2D");
		Shadow = new GameObject();
		SpriteRenderer shadowRenderer = Shadow.AddComponent<SpriteRenderer>();

		shadowRenderer.transform.localScale = shadowRenderer.transform.localScale * Scale;
		shadowRenderer.name = "shadow " + Id;
		shadowRenderer.sprite = GameResources.GetSprite(ShadowSprite);
		shadowRenderer.color = getColorByFloorType();
		shadowRenderer.sortingOrder = -900;
		Shadow.transform.Rotate(new Vector3(90, 0, 0));
		Shadow.transform.parent = go.transform;
		Shadow.layer = LayerMask.NameToLayer("2D SPRITES");
	}

	public virtual void Start() { }

	public virtual void FixedUpdate() { }
	public virtual void Update()
	{
		update();
	}

	public void DestroyAll()
	{
		foreach (GameObject go in sprites)
		{
			Destroy(go);
		}

		Destroy(Shadow);

		sprites.Clear();
		renderers.Clear();
		enabled = false;
		Destroy(gameObject);
	}
	public static int GetSortOrderByZ(float z)
	{
		return (int)((z * 0.5f) * 1000f);
	}

	/// <summary>
	/// Rounds to the nearest 1/50, so 1.237 becomes 1.24.
	/// </summary>
	public static float GetPixel(float f)
	{
		return Mathf.Round(f * 50) / 50f;
	}
}
