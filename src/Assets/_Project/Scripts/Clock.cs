// a timer driven by the caller's frame time: it ticks once every TimeUntilTick seconds (1 s unless set),
// and Ticks counts the whole periods passed since the last Reset
public class Clock
{
    public float TimeUntilTick = 1f;
    private float timePassed;

    public float TimePassed { get { return timePassed; } }

    public int Ticks { get { return (int)(timePassed / TimeUntilTick); } }

    public void Update(float deltaTime)
    {
        timePassed += deltaTime;
    }

    public void Reset()
    {
        timePassed = 0f;
    }

    public void Reset(float timeUntilTick)
    {
        TimeUntilTick = timeUntilTick;
        Reset();
    }
}
