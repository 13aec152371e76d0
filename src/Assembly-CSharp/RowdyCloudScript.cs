/*
 * Runs a brawl cloud that swallows colliding characters, hides them, and scores button presses for
 * each side until the fight is resolved. Init gathers the characters, centres the cloud on their
 * average position and sets up the sprites, and Start then hides them. FixedUpdate pins players to
 * the cloud, counts shot presses or random AI hits as points, and pushes the rigidbody by their
 * stick input. Update counts the timer down, lets the scores decay, animates the cloud, and throws
 * out any held ball once the timer falls below half and one side leads. KillCloud releases
 * everyone, knocks down the losers, the NPCs and everyone on a tie, and destroys the cloud.
 */
using System.Collections.Generic;
using UnityEngine;

public class RowdyCloudScript : MonoBehaviour
{
    /// <summary>
    /// Starting and maximum fight time, in seconds.
    /// </summary>
    private const float FIGHT_TIMER_START = 4f;
    /// <summary>
    /// Seconds added to the timer for each character that joins; the total is capped at
    /// FIGHT_TIMER_START.
    /// </summary>
    private const float FIGHT_TIMER_ADD = 1f;
    /// <summary>
    /// Multiplier applied to each stick vector when it is turned into a force on the cloud's
    /// rigidbody.
    /// </summary>
    private const float FIGHT_MOVEMENT_BOOST = 40f;

    //game objects
    private List<Character> characters;
    private RowdyCloudSpriteScript spriteScript;
    private GameObject sprite;
    public Transform Transform;

    /// <summary>
    /// Animation frame index; it cycles from 0 to 7 and selects the rowdycloud_/rowdysmacks_
    /// sprites.
    /// </summary>
    private int frame = 1;
    private float animationTimer;
    /// <summary>
    /// Counts down from 4 seconds; a negative value means TimeUp and stops the scoring and
    /// animation in Update.
    /// </summary>
    public float timer = FIGHT_TIMER_START;
    /// <summary>
    /// Running hit tallies; each press adds 1, and Update takes away deltaTime every frame (never
    /// below 0), so only recent hits decide the leader.
    /// </summary>
    private float homeScore;
    private float awayScore;
    private bool hasBall;

    /// <summary>
    /// Stick vectors gathered during one FixedUpdate pass and applied as forces at the end of that
    /// pass.
    /// </summary>
    private List<Vector2> cloudMovements = new List<Vector2>();

    public bool TimeUp
    {
        get { return timer < 0; }
    }

    public bool HasBall
    {
        get { return hasBall; }
    }

    /// <summary>
    /// Turns off every character and each player's icon so that only the cloud is visible.
    /// </summary>
    private void hideCharacters()
    {
        foreach (var c in characters)
        {
            c.SetActive(false);

            if (c is Player)
                ((Player)c).User.SetIconActive(false);
        }
    }

    /// <summary>
    /// Skips ids that CharacterManager cannot resolve. The cloud and its sprite are placed at the
    /// average position of the characters that remain, with the sprite at height offsetY.
    /// </summary>
    public void Init(List<int> characterIds, float offsetY)
    {
        characters = new List<Character>();
        foreach (var c in characterIds)
        {
            var character = CharacterManager.GetCharacter(c);
            if (character == null) continue;
            characters.Add(character);
        }

        //find avg middle of everyone in the cloud
        Vector3 targetMiddle = Vector3.zero;
        foreach (var character in characters)
        {
            if (character != null)
                lock (character)
                    if (character != null)
                        targetMiddle += character.transform.position;
        }

        // Divides by the number of resolved characters, for example two characters at x=2 and x=4
        // give x=3.
        targetMiddle /= characters.Count;

        //create object
        Transform = transform.parent;
        Transform.position = targetMiddle;

        sprite = transform.parent.Find("CloudSprite").gameObject;
        sprite.transform.localScale = Vector3.one * GameGlobal.SceneScript.Scale;
        sprite.transform.position = new Vector3(targetMiddle.x, offsetY, targetMiddle.z);
        sprite.transform.eulerAngles = new Vector3(90, 0, 0);

        //object initialization
        spriteScript = gameObject.GetComponent<RowdyCloudSpriteScript>();
        spriteScript.Scale = GameGlobal.SceneScript.Scale;
        spriteScript.AddSprite(sprite);
        spriteScript.SpriteOffsetY = 0.8f;
        spriteScript.ShadowSprite = "shadow";
        spriteScript.Init();

        //make dummy sprite for reserving extra sortingOrder
        var dummySprite = new GameObject();
        dummySprite.transform.eulerAngles = new Vector3(90, 0, 0);
        dummySprite.transform.localScale = Vector3.one * GameGlobal.SceneScript.Scale;
        dummySprite.AddComponent<SpriteRenderer>();
        // The dummy sprite is added after the cloud sprite. Update then uses renderer 1 for the
        // smacks overlay, drawn at renderer 0's sortingOrder + 1.
        spriteScript.AddSprite(dummySprite);
    }

    /// <summary>
    /// Decides the winner from the decayed scores. Each character is moved to the cloud, made
    /// active and given a random heading. Players have their stamina cleared.
    /// </summary>
    public void KillCloud()
    {
        var homeWon = homeScore > awayScore;
        var tie = homeScore == awayScore;
        
        foreach (var character in characters)
        {
            if (character == null) continue;
            lock (character)
                if (character != null)
                {
                    if (character.transform == null) continue;    //something must have destroyed it, so skip this character

                    character.transform.position = transform.position;
                    character.SetActive(true);

                    if (character is Player)
                    {
                        var p = (Player)character;
                        p.ClearStamina();
                    }

                    character.transform.eulerAngles = new Vector3(0, Random.Range(0, 360), 0);

                    //losers and npcs get knocked down, winners recover
                    if (tie || homeWon != (character.Team == Character.Teams.Home) || character is NPC)
                    {
                        character.Knockdown(character.transform.forward, true, true, true, 1, 1, false);
                    }
                    else
                    {
                        character.ResetStunTimer();
                    }
                }
        }
        // Clears the list before unregistering and destroying, so later calls find no characters
        // to move.
        characters.Clear();
        RowdyCloudManager.RemoveCloud(this);

        spriteScript.DestroyAll();


        if (transform != null && transform.parent != null)
            Destroy(transform.parent.gameObject);
        Destroy(this);
    }

    // Use this for initialization
    void Start()
    {
        hideCharacters();
    }

    void FixedUpdate()
    {
        if (GameGlobal.SceneScript.Paused)
        {
            return;
        }
        // hasBall is set once any captured character holds the ball, and Update clears it when the
        // ball is thrown out.
        foreach (var character in characters)
        {
            if (character == null) continue;
            lock (character)
                if (character != null)
                {
                    if (character.HasBall)
                    {
                        hasBall = true;
                    }

                    if (character is Player)
                    {
                        var p = (Player)character;

                        p.transform.position = transform.position;
                        p.User.SetIconActive(false);

                        if (p.SwapButtonPressed())
                        {
                            p.SwapPlayer();
                        }

                        // Random.Range(1, 40) on ints gives 1 to 39. With CpuLevel 2, only values
                        // 1 and 2 pass, so an AI scores on about 2/39 of physics steps.
                        if (((p.IsAi && Random.Range(1, 40) < GameGlobal.ActiveGame.CpuLevel + 1)) || p.ShotButtonPressed())
                        {
                            homeScore += p.IsHomeTeam ? 1 : 0;
                            awayScore += p.IsHomeTeam ? 0 : 1;

                            cloudMovements.Add(p.GetStick());
                            character.PlaySFX(Character.SFXes.Hit, 0f, GlobalOptions.SoundVolumeLevel * Character.HIT_SFX_VOLUME_MODIFIER);

                            // particle
                            var particle = "starticles";
                            var index = 5;
                            var behaviors = new System.Collections.Generic.List<Particles.Behaviors>() { Particles.Behaviors.AnimateOnce };
                            Particles.AddParticle(
                                particle,
                                index,
                                behaviors,
                                Random.Range(10, 25),
                                sprite.transform.position + (new Vector3(Random.Range(-10, 10), 0, Random.Range(-10, 10)) * 0.02f),
                                velocity: new Vector3(Random.Range(-0.05f, 0.05f), 0, Random.Range(-0.05f, 0.05f)),
                                scale: GameGlobal.SceneScript.Scale,
                                color: (RandomUtility.Bool ? GameGlobal.ActiveGame.GetColorSet(p.IsHomeTeam).Primary : GameGlobal.ActiveGame.GetColorSet(p.IsHomeTeam).PrimaryShine),
                                sortingOrder: spriteScript.GetRenderer(0).sortingOrder + 10,
                                lifeTime: Random.Range(0.5f, 1f));
                        }
                    }
                }
        }
        
        //remember that animation speed is 0.6, so the forces are a little delayed
        foreach (var move in cloudMovements)
        {
            // The y component is a small fixed 0.1, so the cloud is pushed mostly in the
            // horizontal plane.
            GetComponent<Rigidbody>().AddForce(move.x * FIGHT_MOVEMENT_BOOST, 0.1f, move.y * FIGHT_MOVEMENT_BOOST);
        }
        lock(cloudMovements)
            cloudMovements.Clear();
    }

    void Update()
    {
        if (sprite == null)
        {
            return;
        }

        if (GameGlobal.SceneScript.Paused)
        {
            return;
        }

        timer -= Time.deltaTime;

        // Once fewer than 2 seconds remain and one side leads, the ball is launched from the
        // cloud. Its x direction is positive when home leads and negative when away leads, with
        // random height and z spread.
        if (timer < FIGHT_TIMER_START/2 && homeScore != awayScore)
        {
            //check for one at the end
            foreach (var character in characters)
            {
                if (character.HasBall)
                {
                    character.Ball.transform.position = transform.position;

                    var target = new Vector3(Random.Range(30, 50) * (homeScore > awayScore ? 1 : (homeScore < awayScore ? -1 : 0)),
                                                Random.Range(30, 70), Random.Range(-80, 80));
                    var ball = character.LoseBall(target);
                    if (ball != null)
                    {
                        // Clears the last owner, so nobody inside the brawl is credited with the
                        // throw.
                        ball.LastCharacterToHaveBall = null;
                    }
                    hasBall = false;
                }
            }
        }

        // After time is up, the scores freeze and the animation stops.
        if (timer < 0)
        {
            return;
        }

        //update scores
        homeScore -= Time.deltaTime;
        awayScore -= Time.deltaTime;
        if (homeScore < 0)
        {
            homeScore = 0;
        }
        if (awayScore < 0)
        {
            awayScore = 0;
        }
        
        // The timer grows at ten units per second and advances a frame past 0.6, which is about
        // every 0.06 seconds. After frame 7 it wraps to 0.
        animationTimer += Time.deltaTime * 10;
        if (animationTimer > .6f)
        {
            animationTimer = 0;
            frame++;
            if (frame > 7)
            {
                frame = 0;
            }

            spriteScript.GetRenderer(0).sprite = GameResources.GetSprite(string.Format("rowdycloud_{0}", frame));
            spriteScript.GetRenderer(1).sprite = GameResources.GetSprite(string.Format("rowdysmacks_{0}", frame));

            // The smack overlay flickers between the leading team's Secondary and SecondaryShine
            // colours, and it is white when the scores are tied.
            spriteScript.GetRenderer(1).color = homeScore > awayScore ? (RandomUtility.Bool ? GameGlobal.ActiveGame.GetColorSet(true).Secondary : GameGlobal.ActiveGame.GetColorSet(true).SecondaryShine) : (awayScore > homeScore ? RandomUtility.Bool ? GameGlobal.ActiveGame.GetColorSet(false).Secondary : GameGlobal.ActiveGame.GetColorSet(false).SecondaryShine : Color.white);

            spriteScript.GetRenderer(1).sortingOrder = spriteScript.GetRenderer(0).sortingOrder + 1;
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        // Only character tags join; goalies and objects without a CharacterSpriteScript are
        // ignored.
        if (collision.gameObject.tag == "Player" || collision.gameObject.tag == "PlayerHome" || collision.gameObject.tag == "PlayerAway" || collision.gameObject.tag == "NPC")
        {
            var script = collision.gameObject.GetComponent<CharacterSpriteScript>();
            if (script == null)
            {
                return;
            }

            var other = script.Character;
            if (other is Goalie)
            {
                return;
            }

            GameGlobal.SceneScript.SetFanExcitementLevel(Fans.ExcitementLevels.Excited);
            characters.Add(other);

            // Each new fighter adds 1 second, capped at 4, so a cloud at 3.5 seconds goes back to
            // 4.
            timer += FIGHT_TIMER_ADD;
            if (timer > FIGHT_TIMER_START)
            {
                timer = FIGHT_TIMER_START;
            }

            // Hides the whole list again so that the newcomer disappears too.
            hideCharacters();

            other.PlaySFX(Character.SFXes.Hit, 0f, GlobalOptions.SoundVolumeLevel * Character.HIT_SFX_VOLUME_MODIFIER);
        }
    }
}
