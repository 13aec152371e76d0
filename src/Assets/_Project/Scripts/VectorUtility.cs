using UnityEngine;

public static class VectorUtility
{
    // a vector of the given length pointing anywhere
    public static Vector3 Random(float magnitude)
    {
        float y = UnityEngine.Random.Range(-1f, 1f);
        float angle = UnityEngine.Random.Range(0f, 2f * Mathf.PI);
        float r = (float)System.Math.Sqrt(1f - y * y);
        return new Vector3(r * Mathf.Cos(angle), y, r * Mathf.Sin(angle)) * magnitude;
    }

    // a stick reading shorter than deadZone counts as centred
    public static Vector2 DeadZone(Vector2 v, float deadZone)
    {
        return v.x * v.x + v.y * v.y < deadZone * deadZone ? Vector2.zero : v;
    }

    public static Vector3 Clamp(Vector3 v, float minX, float minY, float minZ, float maxX, float maxY, float maxZ)
    {
        return new Vector3(Mathf.Clamp(v.x, minX, maxX), Mathf.Clamp(v.y, minY, maxY), Mathf.Clamp(v.z, minZ, maxZ));
    }

    // turns v about the y axis by angle radians
    public static Vector3 RotateY(Vector3 v, float angle)
    {
        float cos = Mathf.Cos(angle);
        float sin = Mathf.Sin(angle);
        return new Vector3(v.x * cos + v.z * sin, v.y, v.z * cos - v.x * sin);
    }
}
