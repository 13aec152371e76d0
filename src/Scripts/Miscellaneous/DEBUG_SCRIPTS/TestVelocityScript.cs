/*
 * Runs an automated shot sweep that records launch velocities and writes them to
 * ballvelocities.txt. While AutoLog is on, every two seconds it creates a player, spawns a test
 * ball at the quick-shot release height and applies the shot force. It also attaches
 * TestVelocityBallScript, which reports the first nonzero velocity back through Log into the
 * StringBuilder. After each shot the counters advance in order: basketball distance index, then
 * ball type, then charge flag, then player type. The sweep stops when the player type reaches
 * StopLogAtPlayer.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Text;

public class TestVelocityScript : MonoBehaviour {
    
    public bool AutoLog = true;
    public GameObject Goal;
    public int BasketballPlayerDistanceIndex;
    /// <summary>
    /// Set during a Basketman shot to the lookup's entry count, and used to wrap
    /// BasketballPlayerDistanceIndex.
    /// </summary>
    private int basketballDicSize;

    public Ball.Types BallType = Ball.Types.Base;
    public bool ChargeShot;
    public Player.PlayerTypes PlayerType = Player.PlayerTypes.Basketman;
    public Player.PlayerTypes StopLogAtPlayer = Player.PlayerTypes.END;

    public Vector3 QuickShotVector;
    public Vector3 ChargeShotVector;

    public bool Shoot;

    private StringBuilder logger = new StringBuilder();
    /// <summary>
    /// Seconds accumulated while AutoLog is on; once it passes 2, this frame fires a shot and the
    /// block below resets it to 0.
    /// </summary>
    private float delay;

    /// <summary>
    /// The previous test ball is destroyed before the next shot, so only one ball flies at a time.
    /// </summary>
    private Ball oldBall;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if(AutoLog) {
            delay += Time.deltaTime;
            if(delay > 2) {
                Shoot = true;
            }
        }

        if(Shoot) {
            if( oldBall != null ) {
                Destroy(oldBall.gameObject);
            }
            Debug.Log(PlayerType.ToString() + " " + BallType.ToString() + " " + ChargeShot);
            Shoot = false;
            Player player = Player.Create(PlayerType, 0, true, false);
            float x = transform.position.x;
            // For Basketman the x position comes from the ball power lookup instead of this
            // object's position.
            if(PlayerType == Player.PlayerTypes.Basketman) {
                Vector3 goalPosition = GameObject.Find("CenterMarker").transform.position;
                ((BasketballPlayer)player).TheirHoopPosition = new Vector2(goalPosition.x, goalPosition.z);
                ((BasketballPlayer)player).InitBallLookups();
                Dictionary<int, float> ballPowerLookup = ((BasketballPlayer)player).GetBallPowerLookup(BallType);
                Debug.Log(ballPowerLookup);
                Debug.Log(ballPowerLookup.Keys.ToList());
                // The index must be below the lookup's Count. For example, with four entries an
                // index of 2 picks the third key, and that key's value becomes x.
                int key = ballPowerLookup.Keys.ToList()[BasketballPlayerDistanceIndex];
                x = ballPowerLookup[key];
                basketballDicSize = ballPowerLookup.Count;
            }

            transform.position = new Vector3(x, transform.position.y, transform.position.z); 
            player.transform.position = transform.position;
            // Both shot kinds release the ball at the player's quick-shot height.
            Ball ball = Ball.CreateForTest(BallType, new Vector3(transform.position.x, player.BallReleaseHeightQuickShot, transform.position.z));
            TestVelocityBallScript script = ball.gameObject.AddComponent<TestVelocityBallScript>();
            script.Script = this;
            script.Log = string.Format("{0} - {1} Charged? {2}\n", PlayerType.ToString(), BallType.ToString(), ChargeShot);
            player.Ball = ball;
            float ballMass = Ball.ScaledMass(ball);
            Vector2 shotVector = ChargeShot ? player.ChargeShotVector() : player.QuickShotVector();
            // Power is mass times the chosen shot power, doubled; for example, mass 0.5 and
            // QuickShotPower 100 give 100.
            float power = ballMass * (ChargeShot ? player.ChargeShotPower : player.QuickShotPower) * 2;
            // The shot vector splits the power between forward and up. For example, (0.6, 0.8)
            // with power 100 gives 60 forward and 80 up.
            Vector3 force = gameObject.transform.forward * power * shotVector.x +
                gameObject.transform.up * power * shotVector.y;
            ball.gameObject.GetComponent<Rigidbody>().AddForce(force);
            // The player is only needed to compute the shot and is removed at once; the force has
            // already been applied to the ball.
            Destroy(player.gameObject);
            oldBall = ball;
        }

        if( delay > 2 ) {
            Shoot = false;
            delay = 0;
            // For Basketman the distance index advances first, and the ball type advances only
            // when it wraps. With three entries, indexes 0, 1 and 2 are shot before the next ball
            // type.
            bool incrementBallType = true;
            if( PlayerType == Player.PlayerTypes.Basketman) {
                incrementBallType = false;
                BasketballPlayerDistanceIndex++;
                if(BasketballPlayerDistanceIndex >= basketballDicSize) {
                    BasketballPlayerDistanceIndex = 0;
                    incrementBallType = true;
                }
            }
            if(incrementBallType) BallType++;
            // After the last ball type the charge flag toggles and the sweep restarts at
            // Ball.Types.Basket. The player type advances only when the flag turns back to false,
            // so each player is shot quick and charged.
            if(BallType == Ball.Types.END) {
                ChargeShot = !ChargeShot;
                BallType = Ball.Types.Basket;
                if(!ChargeShot) {
                    PlayerType++;
                    if(PlayerType == StopLogAtPlayer) {
                        AutoLog = false;
                        StringToDisk.Write("ballvelocities.txt", logger.ToString());
                    }
                }
            }
        }
	}

    /// <summary>
    /// Called by TestVelocityBallScript with one formatted line per shot.
    /// </summary>
    public void Log(string log) {
        logger.Append(log);
    }
}
