/*
 * Animates the referee on the single body layer from NpcSpriteScript, using frames named after
 * SpriteName. Update runs a small state machine each unpaused frame. A stun wins; a pending
 * BlowWhistle call or a whistle already playing keeps StealFight; otherwise the referee idles at
 * its destination and moves when away from it. updateAnimation shows the frame for the current
 * state and returns to IdleDefense when the animation reports it has finished and the stun timer
 * has run out.
 */
using UnityEngine;

public class RefSpriteScript : NpcSpriteScript {
    /// <summary>
    /// Set by BlowWhistle and cleared by the next unpaused, unstunned Update after it switches to
    /// StealFight.
    /// </summary>
    private bool blowWhistle;
    
    public RefSpriteScript() {
    }
    
    /// <summary>
    /// True while StealFight plays, so a whistle lasts until updateAnimation returns the state to
    /// IdleDefense.
    /// </summary>
    public bool IsWhistling {
        get {
            return (this.AnimationState == CharacterSpriteScript.AnimationStates.StealFight);
        }
    }
    
    public override string SpriteName {
        get {
            return "NPC_referee";
        }
    }
    
    public override void Init(NPC npc, float scale) {
        base.name = this.SpriteName;
        this.Scale = scale;
        base.Init(npc, scale);
        this.OffsetZ = -0.25f;
        this.SpriteOffsetY = 0.46f;
        // Builds the four base layers in enum order; only the sprite layer gets an image here.
        for (int i = 0; i < (int)NpcSpriteScript.SpriteLayers.END; i++) {
            this.AddSprite(this.createSpriteLayer(((NpcSpriteScript.SpriteLayers)(i))));
        }
        this.animation = new NPC_RefAnimations();
        this.animation.Init();
    }
    
    /*
     * Animation states for the refs
     */
    public override void Update() {
        if (GameGlobal.SceneScript.Paused) {
            return;
        }
        /*
         * If NPC is not stunned and the refs aren't whistling
         */
		if (!Character.Stunned && !blowWhistle && !IsWhistling) {
            // If the NPC has reached it's destination
            if (Character.AtDestination) {
                AnimationState = AnimationStates.IdleDefense;
            }
            // else if the NPC has come out of whistling, but hasn't reached its destination
            else if (AnimationState == AnimationStates.IdleDefense) {
                // Only IdleDefense is promoted, so a referee coming out of a whistle, which ends
                // in IdleDefense, starts moving again if it is not yet at its destination.
                AnimationState = AnimationStates.MoveDefense;
            }
        }
        else if (this.Character.Stunned) {
            // A stun beats a pending whistle: blowWhistle stays set and takes effect once the stun
            // ends.
            this.AnimationState = CharacterSpriteScript.AnimationStates.Stunned;
        }
        else {
            // Reached when a whistle is pending or already playing. Assigning StealFight again
            // while it plays leaves the timer running.
            AnimationState = AnimationStates.StealFight;
            this.blowWhistle = false;
        }
        // If the state changed above, the setter has already zeroed the timer, so this frame adds
        // only deltaTime.
        this.animationTimer = (this.animationTimer + Time.deltaTime);
        this.updateAnimation();
        base.Update();
    }
    
    private GameObject createSpriteLayer(NpcSpriteScript.SpriteLayers layer) {
        GameObject layerGameObject = this.createSpriteLayerGameObject();
        layerGameObject.transform.localScale = (Vector3.one * this.Scale);
        layerGameObject.transform.Rotate(new Vector3(90, 0, 0));
        SpriteRenderer spriteRenderer = layerGameObject.AddComponent<SpriteRenderer>();
        spriteRenderer.name = ((this.SpriteName + " ") 
                    + (layer.ToString() + " sprite"));
        if ((layer == NpcSpriteScript.SpriteLayers.sprite)) {
            spriteRenderer.sprite = GameResources.GetSprite((this.SpriteName + "_0"));
        }
        return layerGameObject;
    }
    
    private void updateAnimation() {
        if ((this.animation == null)) {
            return;
        }
        NpcSpriteScript.SpriteLayers layer;
        SpriteRenderer sprite;
        bool animationFinished = false;
        int frame = this.animation.GetFramePlayer(this.AnimationState, this.animationTimer, out animationFinished);

        layer = NpcSpriteScript.SpriteLayers.sprite;
        sprite = this.GetRenderer(((int)(layer)));
        // Frame 4, for example, shows "NPC_referee_4".
        sprite.sprite = GameResources.GetSprite(string.Format("{0}_{1}", this.SpriteName, frame));
        if ((animationFinished 
                    && (this.Character.StunTimer <= 0))) {
            this.AnimationState = CharacterSpriteScript.AnimationStates.IdleDefense;
        }
    }
    
    public void BlowWhistle() {
        this.blowWhistle = true;
    }
    
    /// <summary>
    /// Replaces the base LateUpdate with nothing, so referees never hit the CanCarryBall warning or
    /// the highlight ring logic.
    /// </summary>
    public override void LateUpdate() {
    }
}
