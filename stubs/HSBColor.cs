// Stands in for HSBColor, an outside script: a colour as hue, saturation and brightness, with
// hue 0..1 around the colour wheel (0 red, 1/3 green, 2/3 blue).
using UnityEngine;

public struct HSBColor
{
    public float h, s, b, a;

    public HSBColor(float h, float s, float b, float a)
    {
        this.h = h;
        this.s = s;
        this.b = b;
        this.a = a;
    }

    public static Color ToColor(HSBColor hsb)
    {
        float sector = (hsb.h % 1 + 1) % 1 * 6, f = sector - (int)sector, v = hsb.b;
        float p = v * (1 - hsb.s), q = v * (1 - hsb.s * f), t = v * (1 - hsb.s * (1 - f));
        switch ((int)sector)
        {
            case 0: return new Color(v, t, p, hsb.a);
            case 1: return new Color(q, v, p, hsb.a);
            case 2: return new Color(p, v, t, hsb.a);
            case 3: return new Color(p, q, v, hsb.a);
            case 4: return new Color(t, p, v, hsb.a);
            default: return new Color(v, p, q, hsb.a);
        }
    }
}
