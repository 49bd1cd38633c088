/// <summary>
/// Easing functions: the value at time t of a change c from b over the duration d. Times past d
/// give b + c.
/// </summary>
public static class Tweener
{
    public enum Type
    {
        None,
        Bounce_EaseOut
    }

    public static float Tween(Type type, float t, float b, float c, float d)
    {
        return Tween(type, t, b, c, d, 0f, 0f);
    }

    /// <summary>
    /// The linear and bounce eases do not use a and p.
    /// </summary>
    public static float Tween(Type type, float t, float b, float c, float d, float a, float p)
    {
        if (d <= 0f || t >= d)
        {
            return b + c;
        }

        switch (type)
        {
            case Type.Bounce_EaseOut:
                return BounceEaseOut(t / d) * c + b;
            default:
                return c * t / d + b;
        }
    }

    static float BounceEaseOut(float t)
    {
        if (t < 1f / 2.75f)
        {
            return 7.5625f * t * t;
        }
        else if (t < 2f / 2.75f)
        {
            t -= 1.5f / 2.75f;
            return 7.5625f * t * t + 0.75f;
        }
        else if (t < 2.5f / 2.75f)
        {
            t -= 2.25f / 2.75f;
            return 7.5625f * t * t + 0.9375f;
        }

        t -= 2.625f / 2.75f;
        return 7.5625f * t * t + 0.984375f;
    }
}
