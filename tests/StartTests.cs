using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void LogoMovesOnToTheMenu()
    {
        Play.Start();
        Assert.Equal(new[] { "Logo" }, EngineLoop.LoadedScenes);
        Play.Type("wait 3");
        Assert.Equal(new[] { Globals.MenuSceneName }, EngineLoop.LoadedScenes);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }
}
