using UnityEngine;

/// <summary>
/// Passes any 3D collision on to GoalScript.RimShot. Does nothing without a GoalScript.
/// </summary>
public class RimShotScript : MonoBehaviour
{
	public GoalScript GoalScript;

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}

	void OnCollisionEnter(Collision collision)
	{
		if (this.GoalScript == null)
		{
			return;
		}

		this.GoalScript.RimShot();
	}
}
