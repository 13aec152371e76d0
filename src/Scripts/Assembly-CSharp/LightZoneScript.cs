/*
 * Collision zone that spawns one Light prefab 2 units below itself the first time a Ball collides
 * with it, then destroys itself in the following LateUpdate. The finished flag blocks a second
 * drop from other collisions that arrive before the destroy.
 */
using UnityEngine;

public class LightZoneScript : MonoBehaviour {
	
    //-----------------------
    private bool finished;

    //-----------------------
    private void drop() {
        GameObject obj = Instantiate(GameResources.GetMiscPrefab("Light"));
        GameGlobal.SceneScript.ClearMeshRenderer(obj);
        obj.transform.position = new Vector3(transform.position.x, transform.position.y - 2.0f, transform.position.z);
        finished = true;
    }

    //-----------------------
    void Start() { 
	}
    //-----------------------
    void LateUpdate() {
        if (finished) {
            Destroy(gameObject);
        }
    }

    //-----------------------
    private void OnCollisionEnter(Collision collision) {
        if (!finished) {
            if (collision.gameObject.tag == "Ball") {
                drop();
            }
        }
    }
}
