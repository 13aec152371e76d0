/// <summary>
/// Builds the arena's sprite scenery and runs its crowd. Init sizes the 3D walls to the arena width
/// from GameGlobal, lays out floor, deck, bench and side sprites chosen by the game's floor type,
/// spawns fans into both fan collections, and then moves every collected sprite transform under the
/// scene's "2D" object. After that, other code calls UpdateLights, UpdateFans, DoWave/StopWave and
/// SetFanExcitementLevel. Update turns the shared Fans.ExcitementLevel and a rising boredom timer
/// into a crowd-loop volume. Init must run first, because floorCollider, lights and both walls are
/// only assigned there.
/// </summary>
public class ArenaScript : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Init lowercases the game's floor type to build sprite and physics material names, so Turf,
    /// Court, Ice and Blacktop need matching assets; Court and Ice also switch the deck sprites to
    /// their "reflect" variants.
    /// </summary>
    public enum FloorTypes
    {
        Turf,
        Court,
        Ice,
        Blacktop,
        Random,
        END,
        Undefined
    }

    #region debug
    public ArenaAudioScript AudioScript;
    /// <summary>
    /// Update copies the current excitement level and smoothed cheer volume into these two fields
    /// every frame, so they only mirror state and are never read back.
    /// </summary>
    public Fans.ExcitementLevels DebugFansExcitementLevel;
    public float DebugCheerVolume;
    #endregion

    /// <summary>
    /// Collects every sprite transform that Init creates. At the end of Init each one is reparented
    /// under the "2D" object and put on the "2D SPRITES" layer; Init replaces the list first, so a
    /// second Init only touches its own objects.
    /// </summary>
    private System.Collections.Generic.List<UnityEngine.Transform> transforms2D = new System.Collections.Generic.List<UnityEngine.Transform>();
    /// <summary>
    /// Container for the floor light reflections. UpdateLights slides it sideways, and Init creates
    /// it even when the floor type adds no reflections, so it is never null after Init.
    /// </summary>
    private UnityEngine.Transform lights;
    private System.Collections.Generic.List<UnityEngine.GameObject> fieldBgs = new System.Collections.Generic.List<UnityEngine.GameObject>();

    private UnityEngine.GameObject fieldLeft;
    private UnityEngine.GameObject fieldRight;
    private UnityEngine.GameObject fieldOverlay;

    /// <summary>
    /// Copied from GameGlobal.GetArenaWidthValue in Init; the wall positions, every tile loop and
    /// the side pieces are all derived from it.
    /// </summary>
    private float floor3dWidth;

    private UnityEngine.Transform leftWall;
    private UnityEngine.Transform rightWall;
    public float Floor3dWidth
    {
        get
        {
            return this.floor3dWidth;
        }
    }

    public float LeftWallPosition
    {
        get
        {
            return this.leftWall.position.x;
        }
    }

    public float RightWallPosition
    {
        get
        {
            return this.rightWall.position.x;
        }
    }

    /// <summary>
    /// Init always stores 0 here, and getLightPosition uses it as the height of each reflection.
    /// </summary>
    private float offsetY = 0;
    private UnityEngine.Collider floorCollider;

    /// <summary>
    /// The flat list serves random sampling in UpdateFans, while fansByColumn groups the same fans
    /// by Seat so a wave can start a whole column at once. DestroyFan removes a fan from both, and
    /// any other removal must do the same to keep them in step.
    /// </summary>
    private System.Collections.Generic.List<FanScript> fans = new System.Collections.Generic.List<FanScript>();
    private System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<FanScript>> fansByColumn =
        new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<FanScript>>();
    /// <summary>
    /// waveClock starts with this as its TimeUntilTick; UpdateFans resets the clock after every
    /// column step.
    /// </summary>
    public const float WAVE_TIMER_AMOUNT = 0.08F;

    // Sounds!
    private float setCheerVolume = 0;
    /// <summary>
    /// cheerVolume is the smoothed, clamped value sent to the audio script each frame, and
    /// setCheerVolume is the target it eases toward. boredomLevel grows by 0.18 per second in
    /// Update and drives the drop from one excitement level to the next.
    /// </summary>
    private float cheerVolume = 0;
    private float boredomLevel = 0;
    private Clock waveClock = new Clock { TimeUntilTick = ArenaScript.WAVE_TIMER_AMOUNT };
    /// <summary>
    /// Off means no wave. DoWave sets it to +1 or -1, and that value is added to waveColumn on each
    /// tick, so it is also the step direction.
    /// </summary>
    private Fans.WaveStates WaveState = Fans.WaveStates.Off;
    private int waveColumn = 0;

    /// <summary>
    /// Gives one of four reflection positions: x is -3 or 6 and z is -10 or +10, forming a
    /// rectangle around the arena centre. Init only asks for indices 0 to 3, and any other index
    /// returns the origin.
    /// </summary>
    private UnityEngine.Vector3 getLightPosition(int index)
    {
        float z = 10.0f;
        float x = -3.0f;
        float x2 = 6.0f;
        switch (index)
        {
            case 0:
                return new UnityEngine.Vector3(x, this.offsetY, -z);
            case 1:
                return new UnityEngine.Vector3(x2, this.offsetY, -z);

            case 2:
                return new UnityEngine.Vector3(x, this.offsetY, z);
            case 3:
                return new UnityEngine.Vector3(x2, this.offsetY, z);
            default:
                return UnityEngine.Vector3.zero;
        }
    }

    /// <summary>
    /// Builds one end of the arena from five stacked sprites, followed by a black border strip. The
    /// left call also adds a large black backdrop. Each piece is mirrored by a negative x scale and
    /// a negated z for the left side, and is added to transforms2D for the later reparent.
    /// fieldLeft ends up holding the last sprite piece created.
    /// </summary>
    private void addSide(bool isLeft, float modifiedScale, float offsetY)
    {
        bool flipX = isLeft;
        UnityEngine.Sprite spriteSide = GameResources.GetSprite("stadium-end1");
        // The sprite's pixel width is scaled by 0.01, then divided by the arena's x scale to get a
        // width in the arena's local units.
        float sideTileWidthUnity = spriteSide.rect.width * 0.01f;
        float sidetileWidthWorld = sideTileWidthUnity / base.transform.localScale.x;
        // Example: width 40 and a tile width of 3 give 40*0.5 - 3 + 2.6 = 19.6, so the right piece
        // sits at z 19.6 and the left at -19.6.
        float sideX = this.floor3dWidth * 0.5F - sidetileWidthWorld + 2.6f;
        this.fieldLeft = new UnityEngine.GameObject();
        this.fieldLeft.name = "ARENA SIDE " + (isLeft ? "LEFT" : "RIGHT");
        this.fieldLeft.transform.parent = base.transform;
        UnityEngine.SpriteRenderer spriteRendSideOver = this.fieldLeft.AddComponent<UnityEngine.SpriteRenderer>();
        spriteRendSideOver.sprite = spriteSide;
        // The sorting orders interleave the pieces with the rest of the arena: -200 and -169 draw
        // above the floor tiles (-1000) and the deck (-899), 3010 and 3011 draw above the bottom
        // row (3000), 4000 covers those, and the border at 10000 draws on top.
        spriteRendSideOver.sortingOrder = -200;
        this.fieldLeft.transform.Rotate(new UnityEngine.Vector3(90.0f, 0.0f, 0.0f));
        this.fieldLeft.transform.localScale =
            new UnityEngine.Vector3((modifiedScale) * (!flipX ? 1 : -1), modifiedScale, modifiedScale);
        this.fieldLeft.transform.localPosition = new UnityEngine.Vector3(0, offsetY, (sideX * (!flipX ? 1 : -1)));
        this.transforms2D.Add(this.fieldLeft.transform);

        spriteSide = GameResources.GetSprite("stadium-end2");
        sideTileWidthUnity = spriteSide.rect.width * 0.01f;
        sidetileWidthWorld = sideTileWidthUnity / base.transform.localScale.x;
        sideX = this.floor3dWidth * 0.5F - sidetileWidthWorld + 2.6f;
        this.fieldLeft = new UnityEngine.GameObject();
        this.fieldLeft.name = "ARENA SIDE " + (isLeft ? "LEFT" : "RIGHT") + "2";
        this.fieldLeft.transform.parent = base.transform;
        spriteRendSideOver = this.fieldLeft.AddComponent<UnityEngine.SpriteRenderer>();
        spriteRendSideOver.sprite = spriteSide;
        spriteRendSideOver.sortingOrder = 3010;
        this.fieldLeft.transform.Rotate(new UnityEngine.Vector3(90.0f, 0.0f, 0.0f));
        this.fieldLeft.transform.localScale =
            new UnityEngine.Vector3((modifiedScale) * (!flipX ? 1 : -1), modifiedScale, modifiedScale);
        this.fieldLeft.transform.localPosition = new UnityEngine.Vector3(0, offsetY, (sideX * (!flipX ? 1 : -1)));
        this.transforms2D.Add(this.fieldLeft.transform);

        spriteSide = GameResources.GetSprite("stadium-endColored");
        sideTileWidthUnity = spriteSide.rect.width * 0.01f;
        sidetileWidthWorld = sideTileWidthUnity / base.transform.localScale.x;
        sideX = this.floor3dWidth * 0.5F - sidetileWidthWorld + 2.6f;
        this.fieldLeft = new UnityEngine.GameObject();
        this.fieldLeft.name = "ARENA SIDE OVERLAY " + (isLeft ? "LEFT" : "RIGHT");
        this.fieldLeft.transform.parent = base.transform;
        spriteRendSideOver = this.fieldLeft.AddComponent<UnityEngine.SpriteRenderer>();
        spriteRendSideOver.sprite = spriteSide;
        spriteRendSideOver.sortingOrder = -169;
        // The coloured overlays are tinted with the primary colour of the colour set that
        // GetColorSet returns for this side.
        spriteRendSideOver.color = GameGlobal.ActiveGame.GetColorSet(isLeft).Primary;
        this.fieldLeft.transform.Rotate(new UnityEngine.Vector3(90.0f, 0.0f, 0.0f));
        this.fieldLeft.transform.localScale =
            new UnityEngine.Vector3((modifiedScale) * (!flipX ? 1 : -1), modifiedScale, modifiedScale);
        this.fieldLeft.transform.localPosition = new UnityEngine.Vector3(0, offsetY, (sideX * (!flipX ? 1 : -1)));
        this.transforms2D.Add(this.fieldLeft.transform);

        spriteSide = GameResources.GetSprite("stadium-endColored2");
        sideTileWidthUnity = spriteSide.rect.width * 0.01f;
        sidetileWidthWorld = sideTileWidthUnity / base.transform.localScale.x;
        sideX = this.floor3dWidth * 0.5F - sidetileWidthWorld + 2.6f;
        this.fieldLeft = new UnityEngine.GameObject();
        this.fieldLeft.name = "ARENA SIDE OVERLAY " + (isLeft ? "LEFT" : "RIGHT") + "2";
        this.fieldLeft.transform.parent = base.transform;
        spriteRendSideOver = this.fieldLeft.AddComponent<UnityEngine.SpriteRenderer>();
        spriteRendSideOver.sprite = spriteSide;
        spriteRendSideOver.sortingOrder = 3011;
        spriteRendSideOver.color = GameGlobal.ActiveGame.GetColorSet(isLeft).Primary;
        this.fieldLeft.transform.Rotate(new UnityEngine.Vector3(90.0f, 0.0f, 0.0f));
        this.fieldLeft.transform.localScale =
            new UnityEngine.Vector3((modifiedScale) * (!flipX ? 1 : -1), modifiedScale, modifiedScale);
        this.fieldLeft.transform.localPosition = new UnityEngine.Vector3(0, offsetY, (sideX * (!flipX ? 1 : -1)));
        this.transforms2D.Add(this.fieldLeft.transform);

        spriteSide = GameResources.GetSprite("stadium-end3");
        sideTileWidthUnity = spriteSide.rect.width * 0.01f;
        sidetileWidthWorld = sideTileWidthUnity / base.transform.localScale.x;
        // This covering piece uses 0.8 instead of 2.6, so it sits 1.8 units nearer the centre than
        // the other pieces.
        sideX = this.floor3dWidth * 0.5F - sidetileWidthWorld + 0.8f;
        this.fieldLeft = new UnityEngine.GameObject();
        this.fieldLeft.name = "ARENA SIDE COVERING " + (isLeft ? "LEFT" : "RIGHT") + "2";
        this.fieldLeft.transform.parent = base.transform;
        spriteRendSideOver = this.fieldLeft.AddComponent<UnityEngine.SpriteRenderer>();
        spriteRendSideOver.sprite = spriteSide;
        spriteRendSideOver.sortingOrder = 4000;
        spriteRendSideOver.color = GameGlobal.ActiveGame.GetColorSet(isLeft).Primary;
        this.fieldLeft.transform.Rotate(new UnityEngine.Vector3(90.0f, 0.0f, 0.0f));
        UnityEngine.Vector3 localPos = new UnityEngine.Vector3(0, offsetY, (sideX * (!flipX ? 1 : -1)));
        this.fieldLeft.transform.localScale =
            new UnityEngine.Vector3((modifiedScale) * (!flipX ? 1 : -1), modifiedScale, modifiedScale);
        this.fieldLeft.transform.localPosition = localPos;
        this.transforms2D.Add(this.fieldLeft.transform);

        UnityEngine.GameObject border = new UnityEngine.GameObject();
        border.name = "border";
        border.transform.parent = base.transform;
        // The border starts 21.96 units beyond the covering piece. Its one-pixel sprite is scaled
        // 100 times in x and y.
        sideX += 21.96f;
        localPos = new UnityEngine.Vector3(0, offsetY, (sideX * (!flipX ? 1 : -1)));
        border.transform.localPosition = localPos;
        border.transform.Rotate(new UnityEngine.Vector3(90.0f, 0.0f, 0.0f));
        border.transform.localScale = new UnityEngine.Vector3(modifiedScale * 100, modifiedScale * 100, modifiedScale);
        spriteRendSideOver = border.AddComponent<UnityEngine.SpriteRenderer>();
        spriteRendSideOver.sprite = GameResources.GetSprite("pixel");
        spriteRendSideOver.sortingOrder = 10000;
        spriteRendSideOver.color = UnityEngine.Color.black;
        this.transforms2D.Add(border.transform);
        // Only the left call adds this backdrop, so exactly one exists. Its sorting order of
        // -31000 puts it behind every other sprite created here.
        if (isLeft)
        {
            border = new UnityEngine.GameObject();
            border.name = "border";
            border.transform.parent = base.transform;
            localPos = new UnityEngine.Vector3(0, offsetY, 0f);
            border.transform.localPosition = localPos;
            border.transform.Rotate(new UnityEngine.Vector3(90.0f, 0.0f, 0.0f));
            border.transform.localScale = new UnityEngine.Vector3(100000, 100000, modifiedScale);
            spriteRendSideOver = border.AddComponent<UnityEngine.SpriteRenderer>();
            spriteRendSideOver.sprite = GameResources.GetSprite("pixel");
            spriteRendSideOver.sortingOrder = -31000;
            spriteRendSideOver.color = UnityEngine.Color.black;
            this.transforms2D.Add(border.transform);
        }
    }

    /// <summary>
    /// Initiales the arena according to the specified sceneScript, scale and offsetY from the top of the screen.
    /// </summary>
    /// <param name="sceneScript">Scene script.</param>
    /// <param name="scale">Scale.</param>
    /// <param name="offsetY">Offset Y.</param>
    public void Init(SceneScript sceneScript, float scale, float offsetY)
    {
        // Fresh collections mean that fans and transforms from an earlier Init are neither
        // reparented again nor picked for waves.
        this.transforms2D = new System.Collections.Generic.List<UnityEngine.Transform>();
        this.fieldBgs = new System.Collections.Generic.List<UnityEngine.GameObject>();
        this.fans = new System.Collections.Generic.List<FanScript>();
        this.fansByColumn = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<FanScript>>();

        // Looked up by name. If no "2D" object exists, the final loop skips every transform and
        // the sprites stay under the arena.
        UnityEngine.GameObject twoDHolder = UnityEngine.GameObject.Find("2D");
        // The parameter is overwritten with 0, so every sprite placed in Init sits at height 0
        // whatever the caller passes.
        offsetY = 0;
        this.offsetY = offsetY;
        UnityEngine.Transform floor3d = base.transform.Find("3D Floor");
        this.floor3dWidth = GameGlobal.GetArenaWidthValue();
        // Children inherit their parent's scale, so dividing by the arena's own x scale brings
        // each child sprite back to the requested scale. For example, scale 1 with an arena x
        // scale of 2 gives 0.5.
        float modifiedScale = (scale) / base.transform.localScale.x;
        this.leftWall = base.transform.Find("3D wall-left");
        this.rightWall = base.transform.Find("3D wall-right");
        // The walls are placed at plus and minus half the width along local z. For example, a
        // width of 40 puts them at -20 and 20; LeftWallPosition and RightWallPosition then read
        // their world x.
        this.leftWall.localPosition = new UnityEngine.Vector3(0, this.leftWall.localPosition.y, -this.floor3dWidth * 0.5F);
        this.rightWall.localPosition = new UnityEngine.Vector3(0, this.rightWall.localPosition.y, this.floor3dWidth * 0.5F);
        UnityEngine.Transform backWall = base.transform.Find("3D wall-back");
        // The back and front walls are stretched along z to the full width, and the front wall
        // copies its x and y scale from the back wall.
        backWall.localScale = new UnityEngine.Vector3(backWall.localScale.x, backWall.localScale.y, this.floor3dWidth);
        UnityEngine.Transform frontWall = base.transform.Find("3D wall-front");
        frontWall.localScale = new UnityEngine.Vector3(backWall.localScale.x, backWall.localScale.y, this.floor3dWidth);
        UnityEngine.Transform backCurveLeft = base.transform.Find("3D wall curve-back left");
        UnityEngine.Transform backCurveRight = base.transform.Find("3D wall curve-back right");
        // The corner curves are inset from each end by 7.5 units at the back and by 5.18 at the
        // front.
        backCurveLeft.localPosition = new UnityEngine.Vector3(backCurveLeft.localPosition.x, backCurveLeft.localPosition.y, -this.floor3dWidth * 0.5F + 7.5f);
        backCurveRight.localPosition = new UnityEngine.Vector3(backCurveRight.localPosition.x, backCurveRight.localPosition.y, this.floor3dWidth * 0.5F - 7.5f);
        UnityEngine.Transform frontCurveLeft = base.transform.Find("3D wall curve-front left");
        UnityEngine.Transform frontCurveRight = base.transform.Find("3D wall curve-front right");
        frontCurveLeft.localPosition = new UnityEngine.Vector3(frontCurveLeft.localPosition.x, frontCurveLeft.localPosition.y, -this.floor3dWidth * 0.5F + 5.18f);
        frontCurveRight.localPosition = new UnityEngine.Vector3(frontCurveRight.localPosition.x, frontCurveRight.localPosition.y, this.floor3dWidth * 0.5F - 5.18f);

        // CHANGE THE OVERLAYS TO BE REFLECT/SHADOW!
        string arenaFtname = GameGlobal.ActiveGame.ValidFloorTypeForGame().ToString().ToLower();
        string shadowString = "shadow";
        // Court and Ice use "reflect" deck and entrance sprites; every other floor type keeps
        // "shadow".
        switch (GameGlobal.ActiveGame.ValidFloorTypeForGame())
        {
            case ArenaScript.FloorTypes.Court:
            case ArenaScript.FloorTypes.Ice:
                shadowString = "reflect";
                break;
        }

        // The collider starts with the turf material whatever the floor type. SetFloorPhysics
        // switches it to the game's floor material later.
        this.floorCollider = floor3d.GetComponent<UnityEngine.BoxCollider>();
        this.TurfFloorPhysics();
        // For example, Ice gives "center-line-ice", and the floor loop below loads "floor-ice".
        UnityEngine.Sprite spriteFCL = GameResources.GetSprite("center-line-" + arenaFtname);
        UnityEngine.GameObject fieldCenterLine = new UnityEngine.GameObject();
        fieldCenterLine.transform.parent = base.transform;
        fieldCenterLine.name = "FIELD CENTER LINE";
        UnityEngine.SpriteRenderer spriteRendFCL = fieldCenterLine.AddComponent<UnityEngine.SpriteRenderer>();
        spriteRendFCL.sprite = spriteFCL;
        spriteRendFCL.sortingOrder = -999;
        fieldCenterLine.transform.Rotate(new UnityEngine.Vector3(90.0f, 0.0f, 0.0f));
        fieldCenterLine.transform.localScale = new UnityEngine.Vector3(modifiedScale, modifiedScale, modifiedScale);
        fieldCenterLine.transform.localPosition = new UnityEngine.Vector3(2.18f, offsetY, 0);
        this.transforms2D.Add(fieldCenterLine.transform);

        UnityEngine.Sprite floorSprite = GameResources.GetSprite("floor-" + arenaFtname);
        float bgTileWidthUnity = floorSprite.rect.width * 0.01f;
        float bgtileWidthWorld = bgTileWidthUnity / base.transform.localScale.x;
        // Example: width 40 and a tile width of 5 give widX 15. The loop runs while i < 25 with
        // step 10, placing four tiles at z -15, -5, 5 and 15.
        float widX = this.floor3dWidth * 0.5F - bgtileWidthWorld;
        UnityEngine.SpriteRenderer spriteRendBg;
        for (float i = -widX; i < widX + (bgtileWidthWorld) * 2; i += bgtileWidthWorld * 2)
        {
            UnityEngine.GameObject fieldBg = new UnityEngine.GameObject();
            fieldBg.transform.parent = base.transform;
            fieldBg.name = "FIELD BACKGROUND TILE";
            spriteRendBg = fieldBg.AddComponent<UnityEngine.SpriteRenderer>();
            spriteRendBg.sprite = floorSprite;
            spriteRendBg.sortingOrder = -1000;
            fieldBg.transform.Rotate(new UnityEngine.Vector3(90.0f, 0.0f, 0.0f));
            fieldBg.transform.localScale = new UnityEngine.Vector3(modifiedScale, modifiedScale, modifiedScale);
            fieldBg.transform.localPosition = new UnityEngine.Vector3(0.1f, offsetY, (i - 0.06f));
            this.fieldBgs.Add(fieldBg);
            this.transforms2D.Add(fieldBg.transform);
        }

        UnityEngine.GameObject lightsContainer = new UnityEngine.GameObject("arena lights");
        this.lights = lightsContainer.transform;
        // Light reflections are only added on Court and Ice floors.
        if (GameGlobal.ActiveGame.ValidFloorTypeForGame() == ArenaScript.FloorTypes.Court
            || GameGlobal.ActiveGame.ValidFloorTypeForGame() == ArenaScript.FloorTypes.Ice)
        {
            for (int i = 0; i < 4; i++)
            {
                UnityEngine.GameObject fieldDeco = new UnityEngine.GameObject();
                fieldDeco.transform.parent = base.transform;
                fieldDeco.name = "ARENA LIGHT REFLECTION";
                spriteRendBg = fieldDeco.AddComponent<UnityEngine.SpriteRenderer>();
                spriteRendBg.sprite = GameResources.GetSprite("lights");
                spriteRendBg.sortingOrder = -997;
                spriteRendBg.color = new UnityEngine.Color(1, 1, 1, 0.5f);
                fieldDeco.transform.Rotate(new UnityEngine.Vector3(90.0f, 0.0f, 0.0f));
                fieldDeco.transform.localScale = new UnityEngine.Vector3(modifiedScale, modifiedScale, modifiedScale);
                fieldDeco.transform.localPosition = this.getLightPosition(i);
                // Assigning the parent keeps the world position just set. The layer is set here
                // because the final loop only changes the layer of the lights container itself,
                // not of its children.
                fieldDeco.transform.parent = this.lights;
                fieldDeco.layer = UnityEngine.LayerMask.NameToLayer("2D SPRITES");
            }
        }
        // The container is added even when it is empty, so it is always moved under "2D" along
        // with the rest.
        this.transforms2D.Add(this.lights);

        UnityEngine.Sprite deckSprite = GameResources.GetSprite("stadium-tile-top-" + shadowString);

        UnityEngine.Sprite spriteAd = GameResources.GetSprite("stadium-tile-top-" + shadowString + "-ad" + UnityEngine.Random.Range(1, 6));
        // The deck tile width uses a factor of 0.02, twice the factor used for the other tile
        // rows.
        float deckTileWidthUnity = deckSprite.rect.width * 0.02f;
        float tileWidthWorld = deckTileWidthUnity / base.transform.localScale.x;
        int widthX = (int)(this.floor3dWidth / tileWidthWorld);
        // An odd count is rounded up to even. For example, 40 / 7 truncates to 5 and becomes 6, so
        // the loop below runs k from -3 to 3 and places seven tiles.
        widthX = widthX % 2 == 1 ? widthX + 1 : widthX;
        bool isAd = false;
        for (int k = -(widthX / 2); k < widthX / 2 + 1; k++)
        {
            UnityEngine.GameObject fieldDeck = new UnityEngine.GameObject();
            fieldDeck.transform.parent = base.transform;
            if (k == 0)
            {
                // At k 0 both deckSprite and spriteAd become the entrance sprite, so the centre
                // tile is the entrance either way, and an entrance floor sprite is added beneath
                // it at -907.
                spriteAd = GameResources.GetSprite("stadium-entrance-" + shadowString);
                deckSprite = spriteAd;
                fieldDeck.name = "ARENA ENTRANCE";

                UnityEngine.GameObject entranceFloor = new UnityEngine.GameObject();
                entranceFloor.transform.parent = base.transform;
                spriteRendBg = entranceFloor.AddComponent<UnityEngine.SpriteRenderer>();
                spriteRendBg.sprite = GameResources.GetSprite("stadium-entrance-floor-" + shadowString);
                spriteRendBg.sortingOrder = -907;
                entranceFloor.transform.Rotate(new UnityEngine.Vector3(90.0f, 0.0f, 0.0f));
                entranceFloor.transform.localScale = new UnityEngine.Vector3(modifiedScale, modifiedScale, modifiedScale);
                entranceFloor.transform.localPosition = new UnityEngine.Vector3(-7.28f, offsetY, 0f);
                this.transforms2D.Add(entranceFloor.transform);
            }
            else
            {
                // The ad sprite is drawn again for every tile; Random.Range with integers excludes
                // its upper bound, so it picks from ad1 to ad5.
                spriteAd = GameResources.GetSprite("stadium-tile-top-" + shadowString + "-ad" + UnityEngine.Random.Range(1, 6));
                deckSprite = GameResources.GetSprite("stadium-tile-top-" + shadowString);
                fieldDeck.name = "ARENA BACKGROUND TILE-TOP";
            }

            spriteRendBg = fieldDeck.AddComponent<UnityEngine.SpriteRenderer>();
            isAd = (UnityEngine.Mathf.Abs(k) % 2 == 1); //not more than 3 away to prevent skipping
            // Ad sprites appear only when ShowAdTiles is true and |k| is below 3. Since k 0 is the
            // entrance, that leaves at most four ad tiles, at k -2, -1, 1 and 2.
            if (UnityEngine.Mathf.Abs(k) >= 3 || !SceneSelectorScript.ShowAdTiles())
            {
                spriteRendBg.sprite = deckSprite;
            }
            else
            {
                spriteRendBg.sprite = spriteAd;
            }
            spriteRendBg.sortingOrder = -899;
            fieldDeck.transform.Rotate(new UnityEngine.Vector3(90.0f, 0.0f, 0.0f));
            fieldDeck.transform.localScale = new UnityEngine.Vector3(modifiedScale, modifiedScale, modifiedScale);
            fieldDeck.transform.localPosition = new UnityEngine.Vector3(-7.28f, offsetY, k * tileWidthWorld);
            this.transforms2D.Add(fieldDeck.transform);
        }

        UnityEngine.Sprite bottomTileSprite = GameResources.GetSprite("stadium-tile-bottom");
        float endTileWidthUnity = bottomTileSprite.rect.width * 0.01f;
        float endTileWidthWorld = endTileWidthUnity / base.transform.localScale.x;
        float endWidX = this.floor3dWidth * 0.5F - endTileWidthWorld;
        // The bottom row at x 10.6 steps the same way as the floor tiles, and its sorting order of
        // 3000 draws it above the floor and the deck.
        for (float i = -endWidX; i < endWidX + endTileWidthWorld * 2; i += endTileWidthWorld * 2)
        {
            UnityEngine.GameObject fieldEnd = new UnityEngine.GameObject();
            fieldEnd.transform.parent = base.transform;
            fieldEnd.name = "ARENA BACKGROUND TILE-BOTTOM";
            spriteRendBg = fieldEnd.AddComponent<UnityEngine.SpriteRenderer>();
            spriteRendBg.sprite = bottomTileSprite;
            spriteRendBg.sortingOrder = 3000;
            fieldEnd.transform.Rotate(new UnityEngine.Vector3(90.0f, 0.0f, 0.0f));
            fieldEnd.transform.localScale = new UnityEngine.Vector3(modifiedScale, modifiedScale, modifiedScale);
            fieldEnd.transform.localPosition = new UnityEngine.Vector3(10.6f, offsetY, i);
            this.transforms2D.Add(fieldEnd.transform);
        }

        this.addSide(true, modifiedScale, offsetY);
        this.addSide(false, modifiedScale, offsetY);

        UnityEngine.Sprite benchSprite = GameResources.GetSprite("stadium-bench");
        // There are 2 x 2 x 3 = 12 benches. i picks the side, j puts a pair at z ±12.74 or ±33.54,
        // and each k moves a bench 1.2 further out with a sorting order 20 lower (-920, -940,
        // -960). Names use only i and k, so each name occurs twice.
        for (int j = 0; j < 2; j++)
        {
            for (int i = -1; i < 2; i += 2)
            {
                for (int k = 0; k < 3; k++)
                {
                    UnityEngine.GameObject arenaBench = new UnityEngine.GameObject();
                    arenaBench.name = "BENCH " + i + "," + k;
                    arenaBench.transform.parent = base.transform;
                    UnityEngine.SpriteRenderer sprBench = arenaBench.AddComponent<UnityEngine.SpriteRenderer>();
                    sprBench.sprite = benchSprite;
                    sprBench.sortingOrder = -920 - (k * 20);
                    arenaBench.transform.Rotate(new UnityEngine.Vector3(90.0f, 0.0f, 0.0f));
                    arenaBench.transform.localScale = new UnityEngine.Vector3(modifiedScale, modifiedScale, modifiedScale);
                    arenaBench.transform.localPosition = new UnityEngine.Vector3(-k * 1.2f - 7.8f, offsetY, i * (12.74f + j * 20.8f));
                    this.transforms2D.Add(arenaBench.transform);
                }
            }
        }

        int numFans = 100;
        // The default of 100 is always replaced by the scene selector's count.
        numFans = SceneSelectorScript.GetNumberOfFans();
        UnityEngine.GameObject fansHolder = new UnityEngine.GameObject("FANS");
        this.transforms2D.Add(fansHolder.transform);
        // -1 means no paired backer fan was spawned, and the cleanup then does nothing.
        int ericaAaronColumn = -1;
        int ericaAaronRow = -1;
        // Fans is set up with the floor tile width before any GenerateFan call.
        Fans.Init(bgtileWidthWorld);
        for (int i = 0; i < numFans; i++)
        {
            // The first eight fans get backer types by casting the index 0 to 7 to the enum; every
            // later fan is NONE.
            Fans.BackerFans fanType = Fans.BackerFans.NONE;
            if (i < 8)
            {
                fanType = (Fans.BackerFans)i;
            }
            UnityEngine.GameObject fanObj = Fans.GenerateFan(sceneScript, scale, offsetY, fanType);
            // A null fan ends spawning, so fewer fans than GetNumberOfFans may exist.
            if (fanObj == null)
            {
                break;
            }
            fanObj.transform.parent = fansHolder.transform;
            FanScript fanScript = fanObj.GetComponent<FanScript>();
            this.fans.Add(fanScript);
            // Column lists are created on the first fan seen in each seat.
            if (!(this.fansByColumn.ContainsKey(fanScript.Seat)))
            {
                this.fansByColumn.Add(fanScript.Seat, new System.Collections.Generic.List<FanScript>());
            }
            this.fansByColumn[fanScript.Seat].Add(fanScript);
            if (fanType == Fans.BackerFans.erica_aaron)
            {
                ericaAaronColumn = fanScript.Seat;
                ericaAaronRow = fanScript.Row;
            }
        }
        // Each transform is reparented under "2D" and put on the "2D SPRITES" layer. Because
        // assigning a parent keeps world positions, sprites stay where Init placed them.
        foreach (UnityEngine.Transform transform2D in this.transforms2D)
        {
            if (transform2D != null && transform2D.gameObject != null && twoDHolder != null)
            {
                transform2D.parent = twoDHolder.transform;
                transform2D.gameObject.layer = UnityEngine.LayerMask.NameToLayer("2D SPRITES");
            }
        }
        // Remove the fan seated next to the special pair
        this.ericaAaronCleanup(ericaAaronColumn, ericaAaronRow);
    }

    /// <summary>
    /// Takes the seat and row recorded for the paired backer fan and destroys the first fan in the
    /// next seat of the same row. For example, seat 4, row 2 removes the fan at seat 5, row 2.
    /// Nothing happens if either value is -1 or that seat has no fans.
    /// </summary>
    private void ericaAaronCleanup(int ericaAaronColumn, int ericaAaronRow)
    {
        if (ericaAaronRow >= 0 && ericaAaronColumn >= 0)
        {
            string n = (ericaAaronColumn + 1) + "-" + ericaAaronRow;
            FanScript removeFan = null;
            if (this.fansByColumn.ContainsKey(ericaAaronColumn + 1))
            {
                foreach (FanScript fanPiece in this.fansByColumn[ericaAaronColumn + 1])
                {
                    if (fanPiece.Row == ericaAaronRow)
                    {
                        removeFan = fanPiece;
                        break;
                    }
                }
                if (removeFan != null)
                {
                    this.DestroyFan(removeFan, ericaAaronColumn + 1);
                }
            }
        }
    }

    /// <summary>
    /// The seat must be the fan's own column. If that column has no list, the fan is neither
    /// removed from fans nor destroyed.
    /// </summary>
    public void DestroyFan(FanScript destroyFan, int seat)
    {
        if (destroyFan != null && this.fansByColumn.ContainsKey(seat))
        {
            this.fansByColumn[seat].Remove(destroyFan);
            this.fans.Remove(destroyFan);
            destroyFan.Destroy();
        }
    }

    /// <summary>
    /// Finds the first fan in the given seat whose Row matches and removes it through the overload
    /// above; a missing seat or row does nothing.
    /// </summary>
    public void DestroyFan(int row, int seat)
    {
        FanScript fanToDestroy = null;
        if (!this.fansByColumn.ContainsKey(seat))
        {
            return;
        }
        foreach (FanScript fan in this.fansByColumn[seat])
        {
            if (fan.Row == row)
            {
                fanToDestroy = fan;
                break;
            }
        }
        if (fanToDestroy != null)
        {
            this.DestroyFan(fanToDestroy, seat);
        }
    }

    public void SetFloorPhysics()
    {
        // The material name is built from the lowercased floor type; for example, Blacktop loads
        // "floor-blacktop physic material".
        this.floorCollider.material = GameResources.GetPhysicMaterial("floor-" + GameGlobal.ActiveGame.ValidFloorTypeForGame().ToString().ToLower() + " physic material");
    }

    public float GetFloorFriction()
    {
        // Averages the two friction values of the current material; for example, dynamic 0.4 and
        // static 0.6 return 0.5.
        return (this.floorCollider.material.dynamicFriction + this.floorCollider.material.staticFriction) / 2.0f;
    }

    public void TurfFloorPhysics()
    {
        this.floorCollider.material = GameResources.GetPhysicMaterial("floor-turf physic material");
    }

    public void UpdateLights(float cameraX)
    {
        // The reflections move at 0.4 times the camera's x, so a camera at 10 puts them at 4; y
        // and z are kept.
        this.lights.localPosition = new UnityEngine.Vector3((cameraX * 0.4f), this.lights.localPosition.y, this.lights.localPosition.z);
    }

    public void UpdateFans(UnityEngine.Vector3 ballPosition)
    {
        // The ball position is stored globally even when there are no fans.
        GameGlobal.LastKnownBallPosition = ballPosition;
        if (!(this.fans.Count > 0))
        {
            return;
        }
        if (WaveState == Fans.WaveStates.Off)
        {
            // Without a wave, each frame makes five rounds of random picks that turn fans toward
            // the ball and refresh their emotion, so the crowd reacts a few fans at a time.
            for (int i = 0; i < 5; i++)
            {
                if (fans[UnityEngine.Random.Range(0, fans.Count)] != null)
                {
                    fans[UnityEngine.Random.Range(0, fans.Count)].FaceBall(ballPosition);
                    fans[UnityEngine.Random.Range(0, fans.Count)].UpdateEmotion();
                }
            }
        }
        else
        {
            // During a wave, the clock advances with frame time. Each tick starts every fan in the
            // current column, steps one column in the wave's direction and resets the clock.
            this.waveClock.Update(UnityEngine.Time.deltaTime);
            if (waveClock.Ticks > 0)
            {
                if (fansByColumn.ContainsKey(this.waveColumn))
                {
                    foreach (FanScript fanPiece in this.fansByColumn[this.waveColumn])
                    {
                        fanPiece.StartWave();
                    }
                }
                this.waveColumn += (int)this.WaveState;
                // Stepping below 0 wraps the column to SeatsPerRow - 1, and passing SeatsPerRow
                // wraps it to 0.
                if (this.waveColumn < 0)
                {
                    this.waveColumn = Fans.SeatsPerRow - 1;
                }
                else if (this.waveColumn > Fans.SeatsPerRow)
                {
                    this.waveColumn = 0;
                }
                this.waveClock.Reset();
            }
        }
    }

    /// <summary>
    /// The level is shared through Fans. Bored lowers the cheer target by 0.1, while Excited and
    /// Bonkers set it to 1. Angry and Excited reset boredom to 0, and Bonkers sets it to -1, which
    /// adds about 5.6 seconds at 0.18 per second before the next drop.
    /// </summary>
    public void SetFanExcitementLevel(Fans.ExcitementLevels level)
    {
        Fans.ExcitementLevel = level;
        switch (level)
        {
            case Fans.ExcitementLevels.Angry:
                this.boredomLevel = 0;
                break;
            case Fans.ExcitementLevels.Bored:
                this.setCheerVolume -= 0.1f;
                break;
            case Fans.ExcitementLevels.Calm:
                break;
            case Fans.ExcitementLevels.Excited:
                this.boredomLevel = 0;
                this.setCheerVolume = 1.0f;
                break;
            case Fans.ExcitementLevels.Bonkers:
                this.boredomLevel = -1;
                this.setCheerVolume = 1.0f;
                break;
        }
    }

    public void DoWave(bool isHomeTeam)
    {
        // The home team's wave steps +1 starting at column 0; the away team's wave steps -1
        // starting at column SeatsPerRow.
        this.WaveState = (Fans.WaveStates)(isHomeTeam ? 1 : -1);
        this.waveColumn = isHomeTeam ? 0 : Fans.SeatsPerRow;
    }

    public void StopWave()
    {
        // waveColumn is left as it is; the next DoWave sets it again.
        this.WaveState = Fans.WaveStates.Off;
    }

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
        //Update Fan Volume
        this.boredomLevel += UnityEngine.Time.deltaTime * 0.18F;
        // Each level lowers the cheer target at its own rate per second, and higher levels fall
        // back one step. Bonkers starts at boredom -1 and becomes Excited after about 16.7 s.
        // Excited resets boredom to 0 and becomes Calm after another 16.7 s. Calm keeps boredom
        // and becomes Bored about 11.1 s later. Angry and Bored never change here.
        switch (Fans.ExcitementLevel)
        {
            case Fans.ExcitementLevels.Angry:
                this.setCheerVolume -= UnityEngine.Time.deltaTime * 2.0F;
                break;
            case Fans.ExcitementLevels.Bored:
                this.setCheerVolume -= UnityEngine.Time.deltaTime * 0.9F;
                break;
            case Fans.ExcitementLevels.Calm:
                this.setCheerVolume -= UnityEngine.Time.deltaTime * 0.1F;
                if (this.boredomLevel > 5)
                {
                    this.SetFanExcitementLevel(Fans.ExcitementLevels.Bored);
                }
                break;
            case Fans.ExcitementLevels.Excited:
                this.setCheerVolume -= UnityEngine.Time.deltaTime * 0.2F;
                if (this.boredomLevel > 3)
                {
                    this.SetFanExcitementLevel(Fans.ExcitementLevels.Calm);
                }
                break;
            case Fans.ExcitementLevels.Bonkers:
                this.setCheerVolume -= UnityEngine.Time.deltaTime * 0.22F;
                if (this.boredomLevel > 2)
                {
                    this.SetFanExcitementLevel(Fans.ExcitementLevels.Excited);
                }
                break;
        }

        // Lerp by frame time closes that fraction of the gap each frame, about 1.7% at 60 frames
        // per second. The target itself has no lower bound, but the clamp below keeps the sent
        // volume between 0 and the sound volume setting.
        this.cheerVolume = UnityEngine.Mathf.Lerp(this.cheerVolume, this.setCheerVolume, UnityEngine.Time.deltaTime);
        this.cheerVolume = ArenaAudioScript.CrowdVolumeLevel(this.cheerVolume);
        // clamps volume to sound volume settings 
        this.cheerVolume = UnityEngine.Mathf.Clamp(this.cheerVolume, 0, GlobalOptions.SoundVolumeLevel);

        if (this.AudioScript != null)
        {
            // A running crowd loop only has its volume updated; a stopped loop is started only
            // while the target is above 0.
            if (this.AudioScript.IsPlaying(ArenaAudioScript.Sounds.crowdLoop))
            {
                this.AudioScript.SetVolume(ArenaAudioScript.Sounds.crowdLoop, this.cheerVolume);
            }
            else if (this.setCheerVolume > 0)
            {
                this.AudioScript.Play(ArenaAudioScript.Sounds.crowdLoop, 0, this.cheerVolume);
            }
        }
        else
        {
            UnityEngine.Debug.LogWarning("AudioScript is null!");
        }
        #region debug
        DebugFansExcitementLevel = Fans.ExcitementLevel;
        DebugCheerVolume = cheerVolume;
        #endregion
    }
}
