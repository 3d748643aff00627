/*
 * Runs a level through the Play helper and checks the in-level controls. These cover the HUD
 * labels and blood bar, the bomb and shield skills with their counts and cooldown, and the store
 * fallback when a skill runs out. They also cover the gift pack offer, the pause menu and the
 * screen shake. Spawn fills the scene with tagged objects through ObjectBuffer so the skills have
 * enemies and bullets to act on. Store replies are set with PaymentUnityDemo.AnswerForTests and
 * checked in Debug.lines.
 */
using UnityEngine;
using Xunit;

public class RunTests
{
    /// <summary>
    /// Stands in for the level: puts enemies or their bullets on screen through the pool.
    /// </summary>
    static GameObject[] Spawn(string tag, int count)
    {
        // The tag decides what a skill acts on: NPC for enemies and NPC_Bullet for their bullets.
        // Each copy is switched on after creation, so a copy found inactive later shows that a
        // skill turned it off.
        GameObject prefab = new GameObject(tag + "Prefab") { tag = tag };
        prefab.SetActive(false);
        GameObject[] spawned = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            spawned[i] = ObjectBuffer.InstantiateObject(prefab, Vector3.zero, Quaternion.identity);
            spawned[i].SetActive(true);
        }
        return spawned;
    }

    [Fact]
    public void HudFollowsTheRunAndHintsAtBombAndShield()
    {
        Play.Start();
        Play.ToGameRun();
        UIManager.goldsTemp = 120;
        UIManager.scoreTemp = 900;
        PCManager.life = 3;
        // Blood 15 fills the bar to 0.5, half of the 30 a life starts with. Eight enemies on
        // screen turn on the hint effects of both the bomb and the shield buttons.
        PCManager.blood = 15;
        UIManager.ScreenNpcNum = 8;
        Play.Wait(0.1f);
        Assert.Equal("120", Play.Label("Gold"));
        Assert.Equal("900", Play.Label("Score"));
        Assert.Equal("X3", Play.Label("Life"));
        Assert.Equal(0.5f, Play.Find("Blood").GetComponent<UISprite>().fillAmount);
        Assert.True(GameRun.game_run.skill01Scale.enabled);
        Assert.True(GameRun.game_run.skill02Color.enabled);
    }

    [Fact]
    public void BombClearsEnemiesAndBulletsThenCoolsDown()
    {
        Play.Start();
        Play.ToGameRun();
        GameObject[] enemies = Spawn("NPC", 3);
        GameObject[] bullets = Spawn("NPC_Bullet", 2);
        // One bomb drops the count to 2, saves it at once as skillNum0 and clears every spawned
        // enemy and bullet. UICamera.Click returns false while the bomb cools down and true after
        // 5.5 seconds, and that click spends a second charge.
        Play.Tap("Skill01", 0.1f);
        Assert.Equal(2, (int)UIManager.skillNum[0]);
        Assert.Equal(2, PlayerPrefs.GetInt("skillNum0"));
        Assert.All(enemies, e => Assert.False(e.activeSelf));
        Assert.All(bullets, b => Assert.False(b.activeSelf));
        Assert.False(UICamera.Click("Skill01"));
        Play.Wait(5.5f);
        Assert.True(UICamera.Click("Skill01"));
        Assert.Equal(1, (int)UIManager.skillNum[0]);
    }

    [Fact]
    public void BombWithNoneLeftAsksTheStoreAndPlayGoesOn()
    {
        Play.Start();
        UIManager.skillNum[0] = 0;
        Play.ToGameRun();
        // With no bombs left, the tap asks the store for item 9. A Negative reply leaves play
        // running at normal speed. After a Positive reply, the tap leaves 4 bombs and sets
        // achievement 4.
        Play.Tap("Skill01");
        Assert.Contains("PaymentUnityDemo.Buy 9 -> SkillMessage: Negative", Debug.lines);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(UIManager.UISTATE.GameRun, Play.State);
        PaymentUnityDemo.AnswerForTests = "Positive";
        Spawn("NPC", 1);
        Play.Tap("Skill01");
        Assert.Equal(4, (int)UIManager.skillNum[0]);
        Assert.Equal(1, UIManager.achievement[4]);
    }

    [Fact]
    public void ShieldTurnsBulletsToGold()
    {
        Play.Start();
        Play.ToGameRun();
        GameObject[] bullets = Spawn("NPC_Bullet", 2);
        GameObject[] enemies = Spawn("NPC", 1);
        // The shield removes enemy bullets but leaves enemies, and the two bullets here become two
        // coins under GoldCoin. The shield is over after a second.
        Play.Tap("Skill02", 0.1f);
        Assert.Equal(2, (int)UIManager.skillNum[1]);
        Assert.NotNull(Play.Find("Shield(Clone)"));
        Assert.All(bullets, b => Assert.False(b.activeSelf));
        Assert.True(enemies[0].activeSelf);
        Assert.Equal(2, Play.Find("GoldCoin").transform.childCount);
        Play.Wait(1);
        Assert.False(GameRun.game_run.IsShield);
        UIManager.skillNum[1] = 1;
        Play.Tap("Skill02");
        Assert.Equal(0, (int)UIManager.skillNum[1]);
        Assert.Null(Play.Find("Shield(Clone)"));
    }

    [Fact]
    public void GiftPackOfferPausesAndCloses()
    {
        Play.Start();
        Play.ToGameRun();
        // Skill05 opens the gift pack offer as a pause with time frozen, and close resumes play.
        // Buying it with a Positive reply returns to the run with 13 shields and 7 lives.
        Play.Tap("Skill05");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(UIManager.UISTATE.GamePause, Play.State);
        Play.Tap("close");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Play.Find("GiftTip(Clone)"));
        PaymentUnityDemo.AnswerForTests = "Positive";
        Play.Tap("Skill05");
        Play.Tap("buy");
        Assert.Equal(UIManager.UISTATE.GameRun, Play.State);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(13, (int)UIManager.skillNum[1]);
        Assert.Equal(7, (int)PCManager.life);
    }

    [Fact]
    public void PauseContinuesAndSetsSoundAndVibration()
    {
        Play.Start();
        Play.ToGameRun();
        // Pausing also logs a GamePauseAD call. After the Setting and Vibrate taps, music and
        // vibration are off and their slash icons show, still inside the pause. A second Vibrate
        // tap turns vibration back on.
        Play.Tap("Pause");
        Assert.Equal(UIManager.UISTATE.GamePause, Play.State);
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("PaymentUnityDemo.GamePauseAD", Debug.lines);
        Play.Tap("Setting");
        Play.Tap("Vibrate");
        Assert.False(UIManager.playMusic);
        Assert.False(UIManager.playVibrate);
        Assert.NotNull(Play.Find("VoideSlash"));
        Assert.NotNull(Play.Find("VibrateSlash"));
        Assert.Equal(UIManager.UISTATE.GamePause, Play.State);
        Play.Tap("Vibrate");
        Assert.True(UIManager.playVibrate);
        Play.Tap("Continue");
        Assert.Equal(UIManager.UISTATE.GameRun, Play.State);
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Play.Find("GamePause(Clone)"));
    }

    [Fact]
    public void PauseRestartReloadsTheLevelAndReturnLeavesIt()
    {
        Play.Start();
        Play.ToGameRun();
        GameRun first = GameRun.game_run;
        PCManager.PCManagerScript.pc[0].fireAtt = 2;
        UIManager.scoreTemp = 700;
        UIManager.goldsTemp = 40;
        Play.Tap("Pause");
        // Restart builds a new GameRun with score and gold labels back at 0, but fireAtt 2 reads
        // back as fireLevel 2.
        Play.Tap("Restart");
        Assert.NotSame(first, GameRun.game_run);
        Assert.Equal("0", Play.Label("Score"));
        Assert.Equal("0", Play.Label("Gold"));
        Assert.Equal(2, PCManager.PCManagerScript.pc[0].fireLevel);
        Assert.Equal(UIManager.UISTATE.GameRun, Play.State);
        Assert.Equal(1f, Time.timeScale);
        Play.Tap("Pause");
        // Return from pause leads to plane selection with exactly one SelectPlane copy, no level
        // or pause screen left and time running.
        Assert.True(UICamera.Click("Return"));
        Play.Tap("Return");
        Assert.Equal(UIManager.UISTATE.SelectPlane, Play.State);
        Assert.Single(Engine.Objects, o => o.name == "SelectPlane(Clone)");
        Assert.Null(Play.Find("GameRun(Clone)"));
        Assert.Null(Play.Find("GamePause(Clone)"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ScreenShakeJittersAndSettlesBack()
    {
        Play.Start();
        Play.ToGameRun();
        Transform hud = GameRun.game_run.transform;
        Vector3 rest = hud.localPosition;
        // The shake is sampled over 10 stepped frames, and at least one of them must move the HUD.
        // A second later the shake flag is off and the HUD is back exactly at rest.
        GameRun.game_run.SetCameraOffset();
        bool moved = false;
        for (int i = 0; i < 10; i++)
        {
            Engine.Step();
            moved |= !hud.localPosition.Equals(rest);
        }
        Assert.True(moved);
        Assert.True(UIManager.isGameRunUIShack);
        Play.Wait(1);
        Assert.False(UIManager.isGameRunUIShack);
        Assert.Equal(rest, hud.localPosition);
    }
}
