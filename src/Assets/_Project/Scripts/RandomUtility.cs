public static class RandomUtility
{
    // heads or tails
    public static bool Bool { get { return UnityEngine.Random.Range(0, 2) == 0; } }
}
