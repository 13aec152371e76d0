/*
 * Each frame after the base update, raises the sibling CloudSprite renderer's sorting order by 25.
 */
using UnityEngine;

public class RowdyCloudSpriteScript : BaseSpriteScript
{
	SpriteRenderer rendy;

	public override void Start()
	{
		base.Start();
		rendy = transform.parent.Find("CloudSprite").GetComponent<SpriteRenderer>();
		
	}
	
	public override void Update()
	{
		base.Update();
		
		rendy.sortingOrder += 25;
	}
}
