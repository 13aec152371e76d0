/*
 * Base for NPC sprite scripts that use a single body layer. It holds the animation state, restarts
 * animationTimer whenever the state changes, and supplies default ball handling. Subclasses call
 * Init(npc, scale) to bind the character and then build their layers. Each Update runs the base
 * update and, when not paused, faces the sprite along transform.forward. GoalieSpriteScript, with
 * its own layer layout, overrides the members that read these indices.
 */
using UnityEngine;

public abstract class NpcSpriteScript : CharacterSpriteScript {
    /// <summary>
    /// Backing field; write it through AnimationState so that the timer reset happens.
    /// </summary>
    private CharacterSpriteScript.AnimationStates animationState;
    
    protected NpcSpriteScript() {
    }
    
    public abstract string SpriteName { get; }
    
    public virtual CharacterSpriteScript.AnimationStates AnimationState {
        get {
            return this.animationState;
        }
        set {
            // Assigning the current value does nothing, so an animation restarts only on a real
            // change. Setting MoveDefense every frame keeps it playing rather than holding it at
            // its first frame.
            if ((this.animationState != value)) {
                this.animationState = value;
                this.animationTimer = 0;
            }
        }
    }
    
    /// <summary>
    /// While the ball is carried, the real Ball object is moved to this script's transform. The
    /// ballInFront sprite is shown at BallLocation plus the body layer position plus
    /// ballHandlingPosition; otherwise it is hidden. A missing ballInFront layer is skipped.
    /// </summary>
    protected override void updateBall(float deltaTime, Vector3 ballHandlingPosition, bool isInFront, Vector3 ballHandlingRotation) {
        GameObject ball = this.GetSprite(((int)(NpcSpriteScript.SpriteLayers.ballInFront)));
        if (this.Character.HasBall) {
            this.Character.Ball.gameObject.transform.position = this.transform.position;
            GameObject npc = this.GetSprite(((int)(NpcSpriteScript.SpriteLayers.sprite)));
            if ((ball != null)) {
                ball.transform.position = (this.Character.BallLocation + npc.transform.position) + ballHandlingPosition;
                ball.SetActive(true);
            }
        }
        else 
        {
            if (ball != null)
            {
                ball.SetActive(false);
            }
        }
    }

    public virtual void Init(NPC npc, float scale) {
        // Character and Scale are set before the parameterless Init runs. Subclasses build their
        // layers after this returns.
        this.Character = npc;
        this.Scale = scale;
        this.Init();
    }
    
    public virtual void HideBallCarrierHighlight() {
        GameObject highlight = this.GetSprite(((int)(NpcSpriteScript.SpriteLayers.ballCarrierHighlightBack)));
        if ((highlight != null)) {
            highlight.SetActive(false);
        }
        highlight = this.GetSprite(((int)(NpcSpriteScript.SpriteLayers.ballCarrierHighlightFront)));
        if ((highlight != null)) {
            highlight.SetActive(false);
        }
    }

    public override void Start() {
        base.Start();
    }

    public override void FixedUpdate() {
        base.FixedUpdate();
        if (GameGlobal.SceneScript.Paused) {
            return;
        }
    }

    public override void Update() {
        base.Update();
        // The pause check comes after base.Update, so the base update still runs while paused;
        // only the direction change is skipped.
        if (GameGlobal.SceneScript.Paused) {
            return;
        }
        this.setSpriteDirection(this.transform.forward);
    }

    /*
     * When the player is carrying the ball, display the ball in the correct location and above the ball carrier NPC.
     */
    public virtual void LateUpdate() {
        // NPCs that cannot carry the ball log a warning every frame and return. Subclasses for
        // such NPCs override this method.
        if (!this.Character.CanCarryBall) {
            Debug.LogWarning((this.name + " cannot carry the ball, should override LateUpdate in SpriteScript"));
            return;
        }
        if (this.Character.HasBall) {
            GameObject ballCarrierHighlightBack = this.GetSprite(((int)(NpcSpriteScript.SpriteLayers.ballCarrierHighlightBack)));
            if ((ballCarrierHighlightBack != null)) {
                // The rings sit under the body layer, at y 0 and 0.3 units lower in z; each ring
                // object is null-checked.
                ballCarrierHighlightBack.transform.position = new Vector3(this.GetSprite(((int)(NpcSpriteScript.SpriteLayers.sprite))).transform.position.x, 0, (this.GetSprite(((int)(NpcSpriteScript.SpriteLayers.sprite))).transform.position.z - 0.3f));
                ballCarrierHighlightBack.SetActive(true);
                GameObject ballCarrierHighlightFront = this.GetSprite(((int)(NpcSpriteScript.SpriteLayers.ballCarrierHighlightFront)));
                if ((ballCarrierHighlightFront != null)) {
                    ballCarrierHighlightFront.transform.position = ballCarrierHighlightBack.transform.position;
                    ballCarrierHighlightFront.SetActive(true);
                }
            }
        }
        else {
            GameObject ballCarrierHighlightBack = this.GetSprite(((int)(NpcSpriteScript.SpriteLayers.ballCarrierHighlightBack)));
            if ((ballCarrierHighlightBack != null)) {
                ballCarrierHighlightBack.SetActive(false);
            }
            GameObject ballCarrierHighlightFront = this.GetSprite(((int)(NpcSpriteScript.SpriteLayers.ballCarrierHighlightFront)));
            if ((ballCarrierHighlightFront != null)) {
                ballCarrierHighlightFront.SetActive(false);
            }
        }
    }
    
    /// <summary>
    /// Values are layer indices; subclasses add one layer per value below END, in this order.
    /// </summary>
    public enum SpriteLayers {
        
        ballCarrierHighlightBack,
        
        sprite,
        
        ballInFront,
        
        ballCarrierHighlightFront,
        
        END
    }
}
