using UnityEngine;

// on the goalie's "Extra Collider" (a trigger the size of the goalie): an opposing ball carrier who runs into the goalie
// has the ball swiped and is knocked back toward the field
public class GoalieColliderScript : MonoBehaviour
{
    public Vector3 Direction;   // toward the field for the goalie of the left (home) goal; mirrored for the right one
    public SceneScript SceneScript;
    public Goalie Goalie;

    private void OnTriggerEnter(Collider other)
    {
        if (SceneScript.GameState != SceneScript.GameStates.Playing || other.gameObject.tag != "PlayerCollider")
        {
            return;
        }

        Player player = SceneScript.GetPlayer(other.gameObject);
        if (player == null || !player.HasBall || Goalie.HasBall || Goalie.Stunned)
        {
            return;
        }
        if (player.IsHomeTeam == Goalie.IsHomeTeam && !SceneSelectorScript.IsFrienemies())
        {
            return;
        }

        if (SceneScript.AssignBallToCharacter(player.Ball, Goalie))
        {
            Goalie.SetAnimationState(CharacterSpriteScript.AnimationStates.GoalieSwipe);
            player.Stun(Goalie.IsHomeTeam ? Direction : -Direction, 0);
        }
    }
}
