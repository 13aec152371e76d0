using UnityEngine;

// where a pass must go to meet a moving teammate, on the floor (xz plane); positions, velocity and speed in the same units
public static class TargetPrediction
{
    public class Coord
    {
        public float x;
        public float z;
    }

    // the point where a projectile leaving shooterPosition at projectileSpeed meets the target moving at targetVelocity,
    // or null when it can never catch it
    public static Coord Intercept(Vector3 shooterPosition, Vector3 targetPosition, Vector3 targetVelocity, float projectileSpeed)
    {
        float dx = targetPosition.x - shooterPosition.x;
        float dz = targetPosition.z - shooterPosition.z;

        // |d + v t| = s t  ->  (v.v - s^2) t^2 + 2 (d.v) t + d.d = 0
        float a = targetVelocity.x * targetVelocity.x + targetVelocity.z * targetVelocity.z - projectileSpeed * projectileSpeed;
        float b = 2f * (dx * targetVelocity.x + dz * targetVelocity.z);
        float c = dx * dx + dz * dz;

        float t;
        if (Mathf.Abs(a) < 1e-6f)
        {
            if (b >= 0f)
            {
                return c == 0f ? new Coord { x = targetPosition.x, z = targetPosition.z } : null;
            }
            t = -c / b;
        }
        else
        {
            float discriminant = b * b - 4f * a * c;
            if (discriminant < 0f)
            {
                return null;
            }
            float root = (float)System.Math.Sqrt(discriminant);
            float t1 = (-b - root) / (2f * a);
            float t2 = (-b + root) / (2f * a);
            t = Mathf.Min(t1, t2);
            if (t < 0f)
            {
                t = Mathf.Max(t1, t2);
            }
            if (t < 0f)
            {
                return null;
            }
        }

        return new Coord { x = targetPosition.x + targetVelocity.x * t, z = targetPosition.z + targetVelocity.z * t };
    }
}
