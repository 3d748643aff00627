using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void StartsAtTheMainMenu()
    {
        Play.Start();
        Assert.Equal(UIManager.UISTATE.MainMenu, Play.State);
        Assert.NotNull(Play.Find("1"));
        Assert.Equal(1, UIManager.intFirstInstall);
    }

    [Fact]
    public void ConfirmLoadingAndStartReachTheHud()
    {
        Play.Start();
        Play.ToGameRun();
        Assert.Equal(UIManager.UISTATE.GameRun, Play.State);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("2", Play.Label("Life"));
        Assert.Equal("3", Play.Label("SkillNum01"));
    }
}
