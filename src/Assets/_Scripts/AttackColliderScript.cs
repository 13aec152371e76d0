/*
 * Records which player or NPC collider an attack trigger is touching while an attack is live.
 * Setting HitOver to false activates the object so its trigger callbacks run. checkHit then stores
 * the touched collider in HitGameObject, and Update or OnTriggerExit clears it again.
 */
using Rewired;

public class AttackColliderScript : UnityEngine.MonoBehaviour
{
    bool hitOver = true;

    public bool HitOver
    {
        get
        {
            return this.hitOver;
        }
        set
        {
            this.hitOver = value;
            // The object is active only while a hit is live, and ending the hit also clears any
            // stored target.
            base.gameObject.SetActive(!this.hitOver);
            if (this.hitOver)
            {
                this.HitGameObject = null;
                this.hitResetTimer = 0;
            }
        }
    }

    float hitResetTimer = 0;

    public UnityEngine.GameObject HitGameObject;
    public UnityEngine.GameObject MyCollider;

    private void checkHit(UnityEngine.Collider other)
    {
        if (this.HitOver)
        {
            this.HitGameObject = null;
            return;
        }
        else if (other.gameObject.tag == "PlayerCollider" || other.gameObject.tag == "NpcCollider")
        {
            // The attacker's own collider is never recorded.
            if (other.gameObject != this.MyCollider)
            {
                this.HitGameObject = other.gameObject;
            }
        }
    }

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
        if (this.HitGameObject != null)
        {
            this.hitResetTimer += UnityEngine.Time.deltaTime;
            // A recorded hit is dropped after more than one second.
            if (this.hitResetTimer > 1.0F)
            {
                this.hitResetTimer = 0;
                this.HitGameObject = null;
            }
        }
    }

    private void OnTriggerEnter(UnityEngine.Collider other)
    {
        this.checkHit(other);
    }

    private void OnTriggerStay(UnityEngine.Collider other)
    {
        this.checkHit(other);
    }

    private void OnTriggerExit(UnityEngine.Collider other)
    {
        this.HitGameObject = null;
        this.hitResetTimer = 0;
    }
}
