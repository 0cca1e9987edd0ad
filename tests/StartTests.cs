/*
 * Runs the program's entry point on a scripted console session and checks the logged scene states,
 * the saved star count for the first Europa level and an empty error stream.
 */
using System;
using System.IO;
using Xunit;

public class StartTests : World
{
    [Fact]
    public void SampleSessionPlaysFromTheSplashThroughLvlE010()
    {
        StringWriter errors = new StringWriter();
        // Each input line is one command; the log must show "fly" rejected while the later
        // commands still play through.
        Console.SetIn(new StringReader("wait 4.5\nfly\nsend Menu BtnPlayEuropa\nwait 24\nhold s 4\nwait 8\nhold s 6\nwait 14\n"));
        Console.SetError(errors);
        string log = Logged(() => typeof(Scenes).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] }));
        // Standard error is put back so that later tests write to the real stream.
        Console.SetError(new StreamWriter(Console.OpenStandardError()) { AutoFlush = true });
        Assert.Contains("scene=Menu", log);
        Assert.Contains("scene=LvlE010 vehicle=Lander", log);
        Assert.Contains("survivors=1/1", log);
        Assert.Contains("Can't read: fly", log);
        Assert.EndsWith("scene=LvlE020 vehicle=Lander pos=(0.0, 0.0) speed=0.00 tilt=0 fuel=1.00 controls=on survivors=0/1", log.Trim());
        Assert.Equal(3, GameData.gD.europaLevelStars[0]);
        Assert.Equal("", errors.ToString());
    }
}
