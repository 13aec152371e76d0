/*
 * Animates the streaker on the single-layer NPC layout and lets it carry the ball. While Jumping
 * is true, the streaker plays IdleOffense and skips ring and state updates. Otherwise Update picks
 * Stunned, MoveOffense with the ball, or MoveDefense without it. updateAnimation stores the
 * current frame, and Update passes that frame to the character to get the ball handling position,
 * depth and rotation for updateBall. The inherited LateUpdate places the highlight rings, whose
 * images updateAnimation cycles while the ball is held.
 */
using UnityEngine;

public class StreakerSpriteScript : NpcSpriteScript {
    /// <summary>
    /// Frame from the last updateAnimation; Update reads it for ball placement, so it must be set
    /// before updateBall runs.
    /// </summary>
    private int frame;
    
    private Animations.AnimationData data;
    
    /// <summary>
    /// Public and true by default; it must be cleared before ball rings and move states apply.
    /// </summary>
    public bool Jumping = true;
    
    public StreakerSpriteScript() {
    }
    
    public override string SpriteName {
        get {
            return "NPC_streaker";
        }
    }
    
    public override void Init(NPC npc, float scale) {
        base.name = this.SpriteName;
        this.Scale = scale;
        base.Init(npc, scale);
        this.OffsetZ = -0.25f;
        this.SpriteOffsetY = 0.6f;
        for (int i = 0; i < (int)NpcSpriteScript.SpriteLayers.END; i++) {
            this.AddSprite(this.createSpriteLayer(((NpcSpriteScript.SpriteLayers)(i))));
        }
        this.animation = new NPC_StreakerAnimations();
        this.animation.Init();
    }
    
    /// <summary>
    /// Starting images: the rings on frame 1 and inactive, the body on the bare SpriteName with no
    /// frame suffix, and no sprite for ballInFront.
    /// </summary>
    private GameObject createSpriteLayer(NpcSpriteScript.SpriteLayers layer) {
        GameObject layerGameObject = this.createSpriteLayerGameObject();
        layerGameObject.transform.localScale = (Vector3.one * this.Scale);
        layerGameObject.transform.Rotate(new Vector3(90, 0, 0));
        SpriteRenderer spriteRenderer = layerGameObject.AddComponent<SpriteRenderer>();
        spriteRenderer.name = ((this.SpriteName + " ") 
                    + (layer.ToString() + " sprite"));
        switch (layer) {
            case NpcSpriteScript.SpriteLayers.ballCarrierHighlightBack:
                spriteRenderer.sprite = GameResources.GetSprite("Ring_Back_1");
                layerGameObject.SetActive(false);
                break;
            case NpcSpriteScript.SpriteLayers.ballCarrierHighlightFront:
                spriteRenderer.sprite = GameResources.GetSprite("Ring_Front_1");
                layerGameObject.SetActive(false);
                break;
            case NpcSpriteScript.SpriteLayers.sprite:
                spriteRenderer.sprite = GameResources.GetSprite(this.SpriteName);
                break;
            default:
                break;
        }
        return layerGameObject;
    }
    
    private void updateAnimation() {
        if ((this.animation == null)) {
            return;
        }
        bool animationFinished = false;
        this.frame = this.animation.GetFramePlayer(this.AnimationState, this.animationTimer, out animationFinished);
        SpriteRenderer sprite = this.GetRenderer(((int)(NpcSpriteScript.SpriteLayers.sprite)));
        sprite.sprite = GameResources.GetSprite(string.Format("{0}_{1}", this.SpriteName, this.frame));
        // While jumping, the body frame is still shown, but the rest is skipped.
        if (this.Jumping) {
            return;
        }
        if (this.Character.HasBall) {
            this.animationRingTimer = (this.animationRingTimer + Time.deltaTime);
            // Ring frames alternate between 1 and 2 every 0.1 s; a timer of 0.35 gives (3 % 2) + 1
            // = 2.
            int ringFrame = ((((int)((this.animationRingTimer * 10)) % 2) + 1));
            this.GetRenderer(((int)(NpcSpriteScript.SpriteLayers.ballCarrierHighlightBack))).sprite = GameResources.GetSprite(("Ring_Back_" + ringFrame));
            this.GetRenderer(((int)(NpcSpriteScript.SpriteLayers.ballCarrierHighlightFront))).sprite = GameResources.GetSprite(("Ring_Front_" + ringFrame));
        }
        // When an animation ends with no stun left, the state goes to the move state for current
        // ball possession, the same choice Update makes.
        if ((animationFinished 
                    && (this.Character.StunTimer <= 0))) {
            if (this.Character.HasBall) {
                this.AnimationState = CharacterSpriteScript.AnimationStates.MoveOffense;
            }
            else {
                this.AnimationState = CharacterSpriteScript.AnimationStates.MoveDefense;
            }
        }
    }
    
    public override void Update() {
        if (GameGlobal.SceneScript.Paused) {
            return;
        }
        // The state is reassigned every frame; the setter resets the timer only on a change.
        if (this.Jumping) {
            this.AnimationState = CharacterSpriteScript.AnimationStates.IdleOffense;
        }
        else {
            if ((this.Character.Stunned == false)) {
                if (this.Character.HasBall) {
                    this.AnimationState = CharacterSpriteScript.AnimationStates.MoveOffense;
                }
                else {
                    this.AnimationState = CharacterSpriteScript.AnimationStates.MoveDefense;
                }
            }
            else {
                this.AnimationState = CharacterSpriteScript.AnimationStates.Stunned;
            }
        }
        // If the state changed above, the setter has already zeroed the timer, so this frame adds
        // only deltaTime.
        this.animationTimer = (this.animationTimer + Time.deltaTime);
        this.updateAnimation();
        base.Update();
        // Runs after updateAnimation, so the frame passed to the character matches the sprite just
        // shown; flipX is passed along with it.
        this.updateBall(Time.deltaTime, this.Character.GetBallHandlingPosition(this.frame, this.flipX), this.Character.IsBallInFront(this.frame), this.Character.GetBallHandlingRotation(this.frame, this.flipX));
    }
}
