// the game time option as it is shown: seconds as "m:ss" (90 -> "1:30")
public static class TimeOptionsScript
{
    public static string GetTimeText(int quarterTime)
    {
        return (quarterTime / 60) + ":" + (quarterTime % 60).ToString("00");
    }
}
