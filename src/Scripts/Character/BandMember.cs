/*
 * Runs one marching-band NPC that walks in a straight line along z at a fixed x and removes itself
 * once it passes z = -3.5. BandMemberInit creates the member through the scene and records its
 * lane, supervisor, sprite type and hit sound. Start then places it in that lane, strips the
 * default face, extra collider and attack script, and sets up an attack cube. The cube's ignore
 * prefix "marching band" matches the name Start gives each band member's player collider. Update
 * moves the member each frame, stuns it when the cube reports a collision, runs the stun countdown
 * and copies the supervisor's special-animation flag to the sprite.
 */
using System;
using UnityEngine;



public class BandMember : NPC
{
    public override float MovementForce
    {
        get { return 2.5f; }
    }

    public override float MaxSpeed
    { 
        get { return ((1.5f)); }
    }

    public override float Mass
    {
        get { return 50; }
    }

    public override float Height
    {
        get { return .34f; }
    }

    public override float Width
    {
        get { return .4f; }
    }

    public override Vector3 AttackBoxSize
    {
        get { return new Vector3(1, 0.8f, 1); }
    }

    public override Vector3 AttackBoxPosition { get { return new Vector3(0, 0, 0); } }

    public override int MaxHitPoints
    {
        get { return 1; }
    }

    private Rigidbody rb;
    private NonPlayerKOColliderScript colliderScript;
    public MarchingBandSupervisorScript Supervisor;

    public AudioSource HitSfx;

    /// <summary>
    /// Lane x for this member. Update rewrites x from this value every frame, so changing it after
    /// Start moves the member sideways at once.
    /// </summary>
    public float MyX;
    /// <summary>
    /// Distance marched so far from INIT_Z. It grows by 0.5 per unpaused second.
    /// </summary>
    private float myZ;

    /// <summary>
    /// Starting z of every band member; Update subtracts myZ from it.
    /// </summary>
    private const float INIT_Z = 4f;

    public BandMemberSpriteScript BandMemberSpriteScript { get { return (BandMemberSpriteScript)SpriteScript; } }

    /// <summary>
    /// The hit sound plays only when the base class reports that a knockdown actually happened. Its
    /// volume is the global sound level scaled by BONK_SFX_VOLUME_MODIFIER.
    /// </summary>
    public override bool Knockdown(Vector3 direction, bool overrideStunTimer = false, bool overrideInivincibleTimer = false, bool upForce = true, float forceFactor = 1, float upForceFactor = 1, bool koFromStun = false)
    {
        var knockedDown = base.Knockdown(direction, overrideStunTimer, overrideInivincibleTimer, upForce, forceFactor, upForceFactor, koFromStun);

        if (knockedDown)
        {
            PlaySFX(HitSfx, 0, GlobalOptions.SoundVolumeLevel * BONK_SFX_VOLUME_MODIFIER);
        }

        return knockedDown;
    }

    protected override void init(GameObject npcObject, float scale, Type spriteScriptType)
    {
        base.init(npcObject, scale, spriteScriptType);
    }

    /// <summary>
    /// Factory used by the band supervisor. The returned member is not placed yet: Start reads MyX
    /// and Supervisor later, so both must be set here first. The scene must hold an active object
    /// named "SFX Band-" plus the type name, or GameObject.Find returns null and the GetComponent
    /// call throws.
    /// </summary>
    public static BandMember BandMemberInit(MarchingBandSupervisorScript.BandMemberTypes type, MarchingBandSupervisorScript supervisorScript, string genderChar, float xPosition, int number)
    {
        BandMember bandMemberScript = (BandMember)GameGlobal.SceneScript.AddNpc(NpcTypes.BandMember);
        BandMemberSpriteScript bandMemberSpriteScript = bandMemberScript.BandMemberSpriteScript;
        bandMemberSpriteScript.BandMemberType = type;
        bandMemberSpriteScript.GenderChar = genderChar;
        bandMemberScript.MyX = xPosition;
        // For type T, number 3 and genderChar g this gives "band member (T) 3 g".
        bandMemberScript.name = string.Format("band member ({0}) {1} " + genderChar, type.ToString(), number);
        bandMemberScript.Supervisor = supervisorScript;
        bandMemberScript.HitSfx = GameObject.Find("SFX Band-" + type.ToString()).GetComponent<AudioSource>();
        return bandMemberScript;
    }

    private void Start()
    {
        CanCarryBall = false;
        rb = GetComponent<Rigidbody>();

        // Looks at a point far down negative z at its own height, so the sprite faces the
        // direction it marches.
        transform.LookAt(new Vector3(0, transform.position.y, -100));

        // Freezing x keeps the member in its lane under physics pushes; Update also forces x each
        // frame.
        rb.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezeRotation;

        gameObject.layer = LayerMask.NameToLayer("No Walls No Players");

        // Resetting myZ makes Update's first placement land at INIT_Z.
        myZ = 0;
        transform.position = new Vector3(MyX, 1, INIT_Z);

        GameObject playerCollider = transform.FindChild("Player Collider").gameObject;
        // The name starts with "marching band" so the attack cube's ignore prefix skips band
        // members' own colliders.
        playerCollider.name = "marching band " + Supervisor.BandMemberCount + " player collider";

        Destroy(transform.FindChild("Face").gameObject);

        Destroy(transform.FindChild("Extra Collider").gameObject);
        // The inherited attack collider script is removed; the attack cube below gets a
        // NonPlayerKOColliderScript in its place.
        Destroy(attackColliderScript);

        GameObject attackCube = gameObject.transform.Find("Attack Cube").gameObject;
        attackCube.SetActive(true);
        colliderScript = attackCube.AddComponent<NonPlayerKOColliderScript>();
        colliderScript.IgnoreNamesThatStartWith = "marching band";
        colliderScript.Character = this;
    }

    public override void Update()
    {
        if (GameGlobal.SceneScript.Paused || GameGlobal.SceneScript.GameState == SceneScript.GameStates.Dunking)
        {
            return;
        }

        // Position is written directly, not through forces, so the march speed is fixed. Example:
        // after 4 s myZ is 2, so z = 4 - 2 = 2.
        transform.position = new Vector3(MyX, transform.position.y, INIT_Z - myZ);
        myZ += 0.5f * Time.deltaTime;

        // z drops below -3.5 once myZ passes 7.5, about 15 unpaused seconds after Start.
        if (transform.position.z < -3.5f)
        {
            Destroy();
        }

        if (Stunned)
        {
            stunTimer -= Time.deltaTime;

            // When the stun runs out, the member gets the shared post-stun invincibility, full hit
            // points and normal friction back.
            if (stunTimer <= 0)
            {
                invincibleTimer = NPC.STUN_INVINCIBLE_TIME;
                Stunned = false;

                ResetHitPoints();

                RestoreFriction();
                wasStunned = true;
                // Passes the current destination back through the Destination setter.
                Destination = Destination;
            }
        }
        else if (colliderScript.Collided)
        {
            Stun(transform.up, 1);
            colliderScript.ResetCollided();
        }


        BandMemberSpriteScript.Special = Supervisor.BandMemberSpecialAnim;

        // Runs every unpaused frame whether or not the member is stunned, and may go below zero.
        invincibleTimer -= Time.deltaTime;
    }
}
