/*
 * Cheerleader NPC that cannot carry the ball and shuffles between formation spots on its team's
 * side. SetTeam sets the team, passes it to the sprite, and hands out a slot from 0 to 3 from a
 * counter shared by all cheerleaders. Each Update wakes the collider's rigidbody, runs the base
 * character update and, unless paused, calls UpdateDestination. UpdateDestination picks a spot
 * from the game clock and that slot; home spots use positive x and away spots the same values
 * mirrored to negative x.
 */
using System;
using UnityEngine;

public class CheerLead : NPC
{
    public override float MovementForce
    {
        get { return 1.5f; }
    }
 
    public override float MaxSpeed
    {
        get { return 1.5f; }  
    }

    public override float Mass
    {
        get { return 50; }
    }

    public override int MaxHitPoints
    {
        get { return 1; }
    }

    public override int AttackPoints
    {
        get { return 1; }
    }

    public override float Height
    {
        get { return 0.24f; }
    }

    public override float Width
    {
        get { return 0.38f; }
    }

    private bool isHomeTeam;
    private int cheerId;
    /// <summary>
    /// Shared by every CheerLead instance and never reset in this class, so slots keep cycling
    /// across all SetTeam calls.
    /// </summary>
    static int cheerCount = 0;

    public int CheerId
    {
        get { return cheerId; }
    }

    protected override void init(GameObject npcObject, float scale, Type spriteScriptType)
    {
        base.init(npcObject, scale, spriteScriptType);
    }

    public void SetTeam(bool isHomeTeam)
    {
        this.isHomeTeam = isHomeTeam;
        Team = isHomeTeam ? Teams.Home : Teams.Away;

        // Slots are assigned in call order: the first four calls get 0, 1, 2, 3 and the fifth
        // wraps back to 0. Two cheerleaders share a slot, and so a spot, whenever more than four
        // exist.
        cheerId = cheerCount++ % 4;
        ((CheerLeadSpriteScript)spriteScript).SetTeam(isHomeTeam);
    }

    void Start()
    {
        CanCarryBall = false;
    }

    public override void Update()
    {
        // Woken every frame so the rigidbody does not fall asleep while the cheerleader is idle
        // between moves.
        playerCollider.GetComponent<Rigidbody>().WakeUp();

        base.Update();

        if (GameGlobal.SceneScript.Paused)
        {
            return;
        }

        UpdateDestination(this);
    }

    /// <summary>
    /// Static, so it takes the cheerleader as an argument; it writes Destination only on frames
    /// whose time lands on one of the four cases.
    /// </summary>
    public static void UpdateDestination(CheerLead cheerLead)
    {
        bool homeTeam = cheerLead.Team == Teams.Home;

        // Time is scaled so one 0.2 s period covers values 0 to 399. Each case matches only while
        // the value sits on that integer, a 0.5 ms window. Example: Time.time 1.2025 gives 2405 %
        // 400 = 5, so case 5 runs. Most frames match no case and keep the old destination.
        int directionSwitch = (int)(Time.time * 2000) % 400;

        switch (directionSwitch)
        {
            case 0:
                switch (cheerLead.CheerId)
                {
                    case 0:
                        cheerLead.Destination = new Vector3(homeTeam ? 1 : -1, 0, 0);
                        break;
                    case 1:
                        cheerLead.Destination = new Vector3(homeTeam ? 1.5f : -1.5f, 0, 1);
                        break;
                    case 2:
                        cheerLead.Destination = new Vector3(homeTeam ? 1.5f : -1.5f, 0, -1);
                        break;
                    case 3:
                        cheerLead.Destination = new Vector3(homeTeam ? 2 : -2, 0, 0);
                        break;
                }
                break;

            // Case 5 sends every slot to the same spot at x ±1.5, z 0, bunching the group before
            // the next spread.
            case 5:
                cheerLead.Destination = new Vector3(homeTeam ? 1.5f : -1.5f, 0, 0);
                break;

            // Case 10 spreads the slots into two columns, at x ±1 and ±2, with z -1 or 1.
            case 10:
                switch (cheerLead.CheerId)
                {
                    case 0:
                        cheerLead.Destination = new Vector3(homeTeam ? 1 : -1, 0, -1);
                        break;
                    case 1:
                        cheerLead.Destination = new Vector3(homeTeam ? 1 : -1, 0, 1);
                        break;
                    case 2:
                        cheerLead.Destination = new Vector3(homeTeam ? 2 : -2, 0, -1);
                        break;
                    case 3:
                        cheerLead.Destination = new Vector3(homeTeam ? 2 : -2, 0, 1);
                        break;
                }
                break;

            // Case 15 staggers the slots diagonally from z -1.5 to 1.5.
            case 15:
                switch (cheerLead.CheerId)
                {
                    case 0:
                        cheerLead.Destination = new Vector3(homeTeam ? 1.2f : -1.2f, 0, -1.5f);
                        break;
                    case 1:
                        cheerLead.Destination = new Vector3(homeTeam ? 1.2f : -1.2f, 0, -0.5f);
                        break;
                    case 2:
                        cheerLead.Destination = new Vector3(homeTeam ? 1.8f : -1.8f, 0, 0.5f);
                        break;
                    case 3:
                        cheerLead.Destination = new Vector3(homeTeam ? 1.8f : -1.8f, 0, 1.5f);
                        break;
                }
                break;
        }
    }
}
