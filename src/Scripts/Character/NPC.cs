/*
 * Base class for computer-controlled characters. Create adds the concrete NPC component and its
 * sprite-script type to an existing object, sets the team, runs init, moves non-goalies to the NPC
 * layer and removes any AiScript. init wires the sprite script and the "Player Collider" child
 * into the shared Character setup. The class also provides speed-capped movement, ball pickup
 * through the scene, and Destroy, which removes the NPC from the manager with its sprites.
 */
using System;
using UnityEngine;

public abstract class NPC : Character
{
    protected GameObject playerCollider;
    public NpcSpriteScript SpriteScript;

    /// <summary>
    /// Expects a child named "Player Collider". The sprite script is added first so Init can take
    /// it, and the collider is tagged NpcCollider before the sprite initializes at the given scale.
    /// </summary>
    protected virtual void init(GameObject npcObject, float scale, Type spriteScriptType)
    {
        SpriteScript = (NpcSpriteScript)npcObject.AddComponent(spriteScriptType);
        playerCollider = transform.Find("Player Collider").gameObject;
        Init(npcObject, SpriteScript, playerCollider);
        playerCollider.tag = "NpcCollider";
        SpriteScript.Init(this, scale);
    }

    /// <summary>
    /// Pushes along the NPC's facing, then caps the whole velocity, vertical part included, at
    /// MaxSpeed, or 75% of it while carrying. Example: MaxSpeed 1.5 with the ball gives 1.125.
    /// </summary>
    public override void Move(float move)
    {
        if (CanMove)
        {
            Rigidbody.AddRelativeForce(new Vector3(0, 0, move * MovementForce * 2000));

            float modifiedMaxSpeed = MaxSpeed * (HasBall ? .75f : 1);

            if (Rigidbody.velocity.magnitude > modifiedMaxSpeed)
            {
                Rigidbody.velocity = Rigidbody.velocity.normalized * modifiedMaxSpeed;
            }
        }
    }

    public override void SetEndRoundState()
    {
        //do nothing
    }

    public override void GrabBall(Ball ball)
    {
        // Only asks the scene to assign the ball when the NPC is empty-handed; success needs no
        // further action here.
        if (ball != null && !HasBall)
            if (GameGlobal.SceneScript.AssignBallToCharacter(ball, this))
            {
            }
    }

    public enum NpcTypes
    {
        Undefined,
        Goalie,
        Ref,
        Streaker,
        CheerLead,
        BandMember
    }

    public override void BallStolen()
    {
        base.BallStolen();
        // Clears the ball drawn in front of the sprite once the ball is taken.
        spriteScript.SetSprite(null, (int)NpcSpriteScript.SpriteLayers.ballInFront);
    }

    /// <summary>
    /// Team is assigned before init because subclass init code, such as Goalie's, reads it.
    /// Undefined or unmatched types log an error and return null.
    /// </summary>
    public static NPC Create(NpcTypes type, GameObject npcObject, Teams team = Teams.None)
    {
        Type spriteScriptType = null;
        NPC npc = null;

        switch (type)
        {
            case NpcTypes.Goalie:
                npc = npcObject.AddComponent<Goalie>();
                spriteScriptType = typeof(GoalieSpriteScript);
                break;

            case NpcTypes.Ref:
                npc = npcObject.AddComponent<Ref>();
                spriteScriptType = typeof(RefSpriteScript);
                break;

            case NpcTypes.Streaker:
                npc = npcObject.AddComponent<Streaker>();
                spriteScriptType = typeof(StreakerSpriteScript);

                break;

            case NpcTypes.CheerLead:
                npc = npcObject.AddComponent<CheerLead>();
                spriteScriptType = typeof(CheerLeadSpriteScript);

                break;

            case NpcTypes.BandMember:
                npc = npcObject.AddComponent<BandMember>();
                spriteScriptType = typeof(BandMemberSpriteScript);

                break;
        }

        if (npc != null)
        {
            npc.Team = team;
            npc.init(npcObject, GameGlobal.SceneScript.Scale, spriteScriptType);

            // Goalies keep the "Goalie" layer set in their own init.
            if (!(npc is Goalie))
            {
                npc.gameObject.layer = LayerMask.NameToLayer("NPC");
            }

            GameObject.Destroy(npc.GetComponent<AiScript>());
        }
        else
        {
            Debug.LogError("npc null???? WWWAAATTT: " + type);
        }

        return npc;
    }

    /// <summary>
    /// Unregisters from CharacterManager before destroying the sprites and the object, so the
    /// manager holds no destroyed NPC.
    /// </summary>
    public void Destroy()
    {
        CharacterManager.RemoveNpc(this);
        spriteScript.DestroyAll();
        GameObject.Destroy(gameObject);
    }

    /// <summary>
    /// Runs after every Update in the frame and hides the carrier highlight whenever the NPC has no
    /// ball.
    /// </summary>
    public void LateUpdate()
    {
        if (!HasBall)
        {
            SpriteScript.HideBallCarrierHighlight();
        }
    }
}
