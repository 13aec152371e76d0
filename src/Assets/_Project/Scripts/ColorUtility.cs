using UnityEngine;

// the game's colour helpers (not UnityEngine.ColorUtility, which this one shadows in the game's files)
public static class ColorUtility
{
    // "rrggbb", either case
    public static Color HexToColor(string hex)
    {
        float r = System.Convert.ToByte(hex.Substring(0, 2), 16) / 255f;
        float g = System.Convert.ToByte(hex.Substring(2, 2), 16) / 255f;
        float b = System.Convert.ToByte(hex.Substring(4, 2), 16) / 255f;
        return new Color(r, g, b, 1f);
    }

    // moves the colour amount (0..1) of the way towards white, keeping its alpha
    public static Color Brighten(Color c, float amount)
    {
        return new Color(c.r + (1f - c.r) * amount, c.g + (1f - c.g) * amount, c.b + (1f - c.b) * amount, c.a);
    }

    public static Color RandomizedAtAlpha(float alpha)
    {
        return new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f), alpha);
    }
}
