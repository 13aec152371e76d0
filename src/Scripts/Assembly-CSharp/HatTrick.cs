using UnityEngine;

// a hat trick: the fans seated over the scoring team's attacking half throw their hats, which rain onto that half
// (each hat waits 1 to 7 s before it falls, see HatScript)
public static class HatTrick {
    private const float HAT_CHANCE = 0.5f;      // share of those fans who throw a hat
    private const float HAT_START_Y = 2f;
    private const float HAT_SPREAD_Z = 2f;

    public static void ThrowHats(bool homeTeamScored, ArenaScript arenaScript) {
        float fromX = homeTeamScored ? 0f : arenaScript.LeftWallPosition;
        float toX = homeTeamScored ? arenaScript.RightWallPosition : 0f;

        foreach (Object o in Object.FindObjectsOfType(typeof(FanScript))) {
            float x = ((FanScript)o).transform.position.x;
            if (x <= fromX || x >= toX || Random.Range(0f, 1f) > HAT_CHANCE) {
                continue;
            }

            GameObject hat = Object.Instantiate(GameResources.GetMiscPrefab("Hat"));
            hat.name = "hat";
            GameGlobal.SceneScript.ClearMeshRenderer(hat);

            HatScript hatScript = hat.transform.Find("Collider").GetComponent<HatScript>();
            hatScript.Init(GameGlobal.SceneScript.Scale, new Vector3(x, HAT_START_Y, Random.Range(-HAT_SPREAD_Z, HAT_SPREAD_Z)));
        }
    }
}
