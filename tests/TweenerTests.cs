using Xunit;

public class TweenerTests
{
    [Fact]
    public void EasesFromStartToEndOverTheDuration()
    {
        Assert.Equal(10f, Tweener.Tween(Tweener.Type.None, 0f, 10f, 20f, 2f));
        Assert.Equal(15f, Tweener.Tween(Tweener.Type.None, 0.5f, 10f, 20f, 2f));
        Assert.Equal(30f, Tweener.Tween(Tweener.Type.None, 3f, 10f, 20f, 2f));
        Assert.Equal(10f, Tweener.Tween(Tweener.Type.None, -1f, 10f, 20f, 2f));

        Assert.Equal(0f, Tweener.Tween(Tweener.Type.Bounce_EaseOut, 0f, 0f, 100f, 2f, 0f, 0f));
        Assert.Equal(47.265625f, Tweener.Tween(Tweener.Type.Bounce_EaseOut, 0.5f, 0f, 100f, 2f, 0f, 0f), 0.001f);
        Assert.Equal(76.5625f, Tweener.Tween(Tweener.Type.Bounce_EaseOut, 1f, 0f, 100f, 2f, 0f, 0f), 0.001f);
        Assert.Equal(98.8125f, Tweener.Tween(Tweener.Type.Bounce_EaseOut, 1.8f, 0f, 100f, 2f, 0f, 0f), 0.001f);
        Assert.Equal(100f, Tweener.Tween(Tweener.Type.Bounce_EaseOut, 2f, 0f, 100f, 2f, 0f, 0f));
    }
}
