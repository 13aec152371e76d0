/*
 * Builds a fixed display scene: one large line of superfont text at the origin, and lines of cube
 * copies laid along the x and z axes through an existing template cube.
 */
using UnityEngine;

public class SuperFontSceneScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		int scale = 20;
		SpriteText debugText;
		
		debugText = new SpriteText("superfont", GameResources.GetAllSprites (), GameResources.FontCharacterIndexes, GameResources.DEFAULT_CHARACTER_INDEX, .08f, -100000, "EARLY ACCESS NOW AVAILABLE!");
		debugText.Transform.position = new Vector3(0, 0, 0);
		debugText.CenterText();
		debugText.Transform.localScale = new Vector3(scale, scale, scale);

		// GridCube must be a direct child of this object, or Find returns null and the gameObject
		// access throws.
		GameObject cubeOne = transform.Find ("GridCube").gameObject;
		// Fifteen clones along +x, at offsets 2, 4 … 30 from the template.
		for(int i = 2; i <= 30; i+=2)
		{
			GameObject cubeClone = GameObject.CreatePrimitive (PrimitiveType.Cube);
			cubeClone.transform.position = new Vector3(cubeOne.transform.position.x + i, cubeOne.transform.position.y, cubeOne.transform.position.z);
			cubeClone.transform.localScale = cubeOne.transform.localScale;
			MeshRenderer cr = cubeClone.GetComponent<MeshRenderer> ();
			cr.material = cubeOne.GetComponent<MeshRenderer> ().material;
		}
		
		// Mirrors the loop above with fifteen clones at -2 down to -30 on x.
		for(int i = -2; i >= -30; i-=2)
		{
			GameObject cubeClone = GameObject.CreatePrimitive (PrimitiveType.Cube);
			cubeClone.transform.position = new Vector3(cubeOne.transform.position.x + i, cubeOne.transform.position.y, cubeOne.transform.position.z);
			cubeClone.transform.localScale = cubeOne.transform.localScale;
			MeshRenderer cr = cubeClone.GetComponent<MeshRenderer> ();
			cr.material = cubeOne.GetComponent<MeshRenderer> ().material;
		}
		
		
		// Twenty-one clones along z from +20 to -20; offset 0 sits on the template itself, and
		// each clone is turned 90 degrees about y.
		for(int i = 20; i >= -20; i-=2)
		{
			GameObject cubeClone = GameObject.CreatePrimitive (PrimitiveType.Cube);
			cubeClone.transform.position = new Vector3(cubeOne.transform.position.x, cubeOne.transform.position.y, cubeOne.transform.position.z + i);
			cubeClone.transform.localScale = cubeOne.transform.localScale;
			MeshRenderer cr = cubeClone.GetComponent<MeshRenderer> ();
			cr.material = cubeOne.GetComponent<MeshRenderer> ().material;
			cubeClone.transform.localEulerAngles = new Vector3(0,90,0);
		}
	}
	
	// Update is called once per frame
	void Update () {

	}
}
