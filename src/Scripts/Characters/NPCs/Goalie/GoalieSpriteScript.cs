/*
 * Drives the layered goalie sprite. Init builds one child sprite object per SpriteLayers value,
 * tints the layers with a skin tone and the team colours, and attaches the goalie animation set.
 * Each unpaused Update picks a facing (E, NE or SE) from where ball 0 sits in z relative to the
 * goalie, advances animationTimer, and swaps the base, c1, c2 and skin layers to the frame for
 * that facing. It then runs the base update and places the ball sprite. LateUpdate shows or hides
 * the two highlight rings while the goalie holds the ball.
 */
using UnityEngine;

public class GoalieSpriteScript : NpcSpriteScript {
    /// <summary>
    /// Same object as the NPC passed to Init, cast to Goalie so that IsHomeTeam and ShouldBeWalking
    /// can be read.
    /// </summary>
    private Goalie goalie;
    
    /// <summary>
    /// Facing used inside frame sprite names; Update sets it from the ball position, and it starts
    /// as E, the first enum value.
    /// </summary>
    private GoalieSpriteScript.Directions direction;
    
    public GoalieSpriteScript() {
    }
    
    public override string SpriteName {
        get {
            return "Goalie";
        }
    }
    
    public override void Init(NPC npc, float scale) {
        // Scale is set before base.Init and before the layers are built, because createSpriteLayer
        // reads it for each layer's localScale.
        this.Scale = scale;
        base.Init(npc, scale);
        this.OffsetZ = -0.25f;
        this.SpriteOffsetY = 0.6f;
        // Adds one layer per enum value below END, in enum order, so layer N is found later at
        // index N by GetSprite and GetRenderer.
        for (int i = 0; i < (int)GoalieSpriteScript.SpriteLayers.END; i++) {
            this.AddSprite(this.createSpriteLayer(((GoalieSpriteScript.SpriteLayers)(i))));
        }
        this.goalie = ((Goalie)(npc));
        base.name = ("NPC goalie " + (goalie.IsHomeTeam ? " (home)" : " (away)"));
        // Away goalies start with their sprite direction along negative x; home goalies keep the
        // default.
        if (!goalie.IsHomeTeam) {
            this.setSpriteDirection(new Vector2(-1, 0));
        }
        // Flippable is turned off for the goalie.
        this.Flippable = false;
        // Renderers are passed by enum index: 2 base, 3 c1, 4 c2, 5 skin, and 0 and 7 for the back
        // and front rings. The four colours come from the active game's colour set for this
        // goalie's side.
        Player.SetTeamColor(RacismPrevention.RandomSkinColorFromList().SkinTone, this.GetRenderer(2), this.GetRenderer(3), null, this.GetRenderer(4), null, this.GetRenderer(5), this.GetRenderer(0), this.GetRenderer(7), null, GameGlobal.ActiveGame.GetColorSet(goalie.IsHomeTeam).Primary, GameGlobal.ActiveGame.GetColorSet(goalie.IsHomeTeam).PrimaryShine, GameGlobal.ActiveGame.GetColorSet(goalie.IsHomeTeam).Secondary, GameGlobal.ActiveGame.GetColorSet(goalie.IsHomeTeam).SecondaryShine);
        this.animation = new NPC_GoalieAnimations();
        this.animation.Init();
    }
    
    /// <summary>
    /// Uses the goalie's own ring indices, 0 and 7, which differ from the base class's, and skips a
    /// ring whose object is missing.
    /// </summary>
    public override void HideBallCarrierHighlight() {
        GameObject highlight = this.GetSprite(((int)(GoalieSpriteScript.SpriteLayers.ballCarrierHighlightBack)));
        if ((highlight != null)) {
            highlight.SetActive(false);
        }
        highlight = this.GetSprite(((int)(GoalieSpriteScript.SpriteLayers.ballCarrierHighlightFront)));
        if ((highlight != null)) {
            highlight.SetActive(false);
        }
    }
    
    /// <summary>
    /// While the goalie holds the ball, the real Ball object is moved onto this script's transform.
    /// The ballInFront sprite is placed at BallLocation plus the base layer position plus the
    /// handling offset, which Update passes as 0.06 in z. Without the ball, that sprite is hidden.
    /// </summary>
    protected override void updateBall(float deltaTime, Vector3 ballHandlingPosition, bool isInFront, Vector3 ballHandlingRotation) {
        GameObject ball = this.GetSprite(((int)(GoalieSpriteScript.SpriteLayers.ballInFront)));
        if (this.Character.HasBall) {
            this.Character.Ball.gameObject.transform.position = this.transform.position;
            GameObject npc = this.GetSprite(((int)(GoalieSpriteScript.SpriteLayers.baseLayer)));
            if ((ball != null)) {
                ball.transform.position = (this.Character.BallLocation + npc.transform.position) + ballHandlingPosition;
            }
        }
        else {
            ball.SetActive(false);
        }
    }
    
    /// <summary>
    /// Each layer is scaled by Scale, rotated 90 degrees about x, and given a SpriteRenderer named
    /// after the layer, e.g. "Goalie skin sprite". Body layers start on frame 18 of the E facing.
    /// The rings start on frame 1 and inactive. ballBehind and ballInFront get no sprite here.
    /// </summary>
    private GameObject createSpriteLayer(GoalieSpriteScript.SpriteLayers layer) {
        GameObject layerGameObject = this.createSpriteLayerGameObject();
        layerGameObject.transform.localScale = (Vector3.one * Scale);
        layerGameObject.transform.Rotate(new Vector3(90, 0, 0));
        SpriteRenderer spriteRenderer = layerGameObject.AddComponent<SpriteRenderer>();
        spriteRenderer.name = ("Goalie " + (layer.ToString() + " sprite"));
        switch (layer) {
            case GoalieSpriteScript.SpriteLayers.ballCarrierHighlightBack:
                spriteRenderer.sprite = GameResources.GetSprite("Ring_Back_1");
                layerGameObject.SetActive(false);
                break;
            case GoalieSpriteScript.SpriteLayers.ballCarrierHighlightFront:
                spriteRenderer.sprite = GameResources.GetSprite("Ring_Front_1");
                layerGameObject.SetActive(false);
                break;
            case GoalieSpriteScript.SpriteLayers.baseLayer:
                spriteRenderer.sprite = GameResources.GetSprite("GoalieE-base_18");
                break;
            case GoalieSpriteScript.SpriteLayers.c1:
                spriteRenderer.sprite = GameResources.GetSprite("GoalieE-c1_18");
                break;
            case GoalieSpriteScript.SpriteLayers.c2:
                spriteRenderer.sprite = GameResources.GetSprite("GoalieE-c2_18");
                break;
            case GoalieSpriteScript.SpriteLayers.skin:
                spriteRenderer.sprite = GameResources.GetSprite("GoalieE-skin_18");
                break;
            default:
                break;
        }
        return layerGameObject;
    }
    
    /// <summary>
    /// Gets the frame for the current AnimationState and animationTimer and updates the four body
    /// layers. It then steps the state machine and, while the ball is held, cycles the ring images.
    /// </summary>
    private void updateAnimation() {
        if ((this.animation == null)) {
            return;
        }
        GoalieSpriteScript.SpriteLayers layer;
        SpriteRenderer sprite;
        bool animationFinished = false;
        int frame = this.animation.GetFramePlayer(AnimationState, this.animationTimer, out animationFinished);
        // Indices 2 to 5 are baseLayer, c1, c2 and skin. Names combine facing and frame, so facing
        // SE with frame 3 gives "GoalieSE-base_3".
        for (int i = 2; (i <= 5); i++) {
            layer = ((GoalieSpriteScript.SpriteLayers)(i));
            sprite = this.GetRenderer(i);
            if ((layer == GoalieSpriteScript.SpriteLayers.baseLayer)) {
                sprite.sprite = GameResources.GetSprite(string.Format("Goalie{0}-base_{1}", this.direction, frame));
            }
            else {
                if ((layer == GoalieSpriteScript.SpriteLayers.c1)) {
                    sprite.sprite = GameResources.GetSprite(string.Format("Goalie{0}-c1_{1}", this.direction, frame));
                }
                else {
                    if ((layer == GoalieSpriteScript.SpriteLayers.c2)) {
                        sprite.sprite = GameResources.GetSprite(string.Format("Goalie{0}-c2_{1}", this.direction, frame));
                    }
                    else {
                        if ((layer == GoalieSpriteScript.SpriteLayers.skin)) {
                            sprite.sprite = GameResources.GetSprite(string.Format("Goalie{0}-skin_{1}", this.direction, frame));
                        }
                    }
                }
            }
        }
        // IdleDefense switches to MoveDefense once the goalie should walk, and MoveDefense goes
        // back to IdleDefense when it should not. Otherwise a finished animation falls back to
        // IdleDefense once StunTimer is zero or below. Each change goes through the AnimationState
        // setter, which resets animationTimer.
        if (((this.AnimationState == CharacterSpriteScript.AnimationStates.IdleDefense) 
                    && ((this.goalie.ShouldBeWalking 
                    && (this.AnimationState != CharacterSpriteScript.AnimationStates.MoveDefense))))) {
            this.AnimationState = CharacterSpriteScript.AnimationStates.MoveDefense;
        }
        else {
            if (((this.AnimationState == CharacterSpriteScript.AnimationStates.MoveDefense) 
                        && (this.goalie.ShouldBeWalking == false))) {
                this.AnimationState = CharacterSpriteScript.AnimationStates.IdleDefense;
            }
            else {
                if (animationFinished && this.Character.StunTimer <= 0)  {
                    this.AnimationState = CharacterSpriteScript.AnimationStates.IdleDefense;
                }
            }
        }
        if (this.Character.HasBall) {
            this.animationRingTimer = (this.animationRingTimer + Time.deltaTime);
            // Ring frames cycle from 1 to 6, one step per 0.1 s. A timer of 0.75 gives (7 % 6) + 1
            // = 2, which selects "Ring_Back_2" and "Ring_Front_2".
            frame = ((((int)((this.animationRingTimer * 10)) % 6) + 1));
            this.GetRenderer(((int)(GoalieSpriteScript.SpriteLayers.ballCarrierHighlightBack))).sprite = GameResources.GetSprite(("Ring_Back_" + frame));
            this.GetRenderer(((int)(GoalieSpriteScript.SpriteLayers.ballCarrierHighlightFront))).sprite = GameResources.GetSprite(("Ring_Front_" + frame));
        }
    }
    
    public override void Update() {
        // While the scene is paused, nothing runs, so animation time does not advance.
        if (GameGlobal.SceneScript.Paused) {
            return;
        }

        Ball ball = GameGlobal.SceneScript.GetBall(0);
        if (ball != null) {
            // A band of 1 unit on either side of the goalie's z keeps the E facing. With the
            // goalie at z 5, a ball at 3.5 gives SE, at 6.2 gives NE and at 5.8 gives E. If there
            // is no ball, the previous facing stays.
            if (ball.transform.position.z < this.transform.position.z - 1) {
                this.direction = GoalieSpriteScript.Directions.SE;
            }
            else if (ball.transform.position.z > this.transform.position.z + 1) {
                this.direction = GoalieSpriteScript.Directions.NE;
            }
            else {
                this.direction = GoalieSpriteScript.Directions.E;
            }
        }
        // The timer advances before updateAnimation reads it. base.Update, in NpcSpriteScript,
        // then also sets the sprite direction from transform.forward. updateBall runs last, so the
        // ball follows this frame's layer positions.
        this.animationTimer += Time.deltaTime;
        this.updateAnimation();
        base.Update();
        this.updateBall(Time.deltaTime, new Vector3(0, 0, 0.06f), true, Vector3.zero);
    }

    /*
     * When the goalie is holding the ball, show the highlight ring beneath it.
     */
    public override void LateUpdate() {
		if (this.Character.HasBall) {
			GameObject ballCarrierHighlightBack = this.GetSprite(((int)(GoalieSpriteScript.SpriteLayers.ballCarrierHighlightBack)));
			// The back ring sits at the base layer's x, at y 0, 0.3 units lower in z; the front
			// ring copies that position.
			ballCarrierHighlightBack.transform.position = new Vector3(this.GetSprite(((int)(GoalieSpriteScript.SpriteLayers.baseLayer))).transform.position.x, 0, (this.GetSprite(((int)(GoalieSpriteScript.SpriteLayers.baseLayer))).transform.position.z - 0.3f));
			ballCarrierHighlightBack.SetActive(true);
			GameObject ballCarrierHighlightFront = this.GetSprite(((int)(GoalieSpriteScript.SpriteLayers.ballCarrierHighlightFront)));
			ballCarrierHighlightFront.transform.position = ballCarrierHighlightBack.transform.position;
			ballCarrierHighlightFront.SetActive(true); 
		}
		else {
			// Hide the sprites
			this.GetSprite(((int)(GoalieSpriteScript.SpriteLayers.ballCarrierHighlightBack))).SetActive(false);
			this.GetSprite(((int)(GoalieSpriteScript.SpriteLayers.ballCarrierHighlightFront))).SetActive(false);
		}
    }
    
    /// <summary>
    /// Order matters: each value doubles as a sprite index, and Init creates one layer per value
    /// below END, eight in all.
    /// </summary>
    public enum SpriteLayers {
        
        ballCarrierHighlightBack,
        
        ballBehind,

        baseLayer,
        
        c1,
        
        c2,
        
        skin,

        ballInFront,
        
        ballCarrierHighlightFront,
        
        END
    }
    
    /// <summary>
    /// These names appear verbatim in sprite names through string.Format, so they must match the
    /// facing part of the asset names.
    /// </summary>
    private enum Directions {
        
        E,
        
        NE,
        
        SE
    }
}
