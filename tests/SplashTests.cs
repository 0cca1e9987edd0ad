/*
 * Checks that the splash scene is still up at 3.85 seconds and has reached the menu by 4.05.
 */
using UnityEngine;
using Xunit;

public class SplashTests : World
{
    [Fact]
    public void SplashFadesToTheMenuAfterTwoSecondsAndTheFade()
    {
        Load("Splash");
        Engine.Run(3.85f);
        Assert.Equal("Splash", Scene);
        Engine.Run(0.2f);
        Assert.Equal("Menu", Scene);
    }
}
