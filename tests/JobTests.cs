/*
 * Plays the game through the host's text commands and checks the screens it prints: reading saves
 * at launch, menus and Escape, level cost and size, matching tiles, winning, losing, retrying,
 * pausing, the shop, stamina regain and saving on exit. Every test launches before its first
 * command, then checks the panels line, text lines or tile rows of the returned screen. Files
 * saved before a launch, and the stub store's AnswerPaid, set up the cases.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JobTests : Play
{
    const string Menu = "panels: startButton ExitButton returnButton PauseButton Page1";
    const string ModeSelect = "panels: ExitButton returnButton PauseButton Page1 ModeSelect_UI";

    [Fact]
    public void LaunchReadsBackAndRewritesTheSaveFiles()
    {
        Assert.Contains("HP_show: 50\n", Launch());
        Save("Manuml.txt", "abc");
        Assert.Contains("HP_show: 50\n", Launch());

        // Saved 31 minutes ago means one half hour has passed plus one minute. So the clock to the
        // next regain shows 29分0秒, and HP shows 40 where 20 was saved. Daoju_2 at 2 greys Shop2
        // but not Shop1.
        Save("Manuml.txt", "20");
        Save("Time.txt", DateTime.Now.AddMinutes(-31).ToString());
        Save("Daoju_2.txt", "2");
        string screen = Launch();
        Assert.Contains("HP_show: 40\n", screen);
        Assert.Contains("DaoJiShi_show: 29分0秒\n", screen);
        Assert.Equal(Color.gray, GameObject.Find("Shop2").GetComponent<Image>().color);
        Assert.NotEqual(Color.gray, GameObject.Find("Shop1").GetComponent<Image>().color);

        // Closed without the exit dialog: the next launch still has them.
        Assert.Contains("HP_show: 40\n", Launch());
        Assert.Equal(Color.gray, GameObject.Find("Shop2").GetComponent<Image>().color);

        // Time away fills HP up to 50 at most, and takes none of a bought surplus.
        foreach ((string saved, string shown) in new[] { ("45", "50"), ("61", "61") })
        {
            Save("Manuml.txt", saved);
            Save("Time.txt", DateTime.Now.AddMinutes(-31).ToString());
            Assert.Contains("HP_show: " + shown + "\n", Launch());
        }
    }

    [Fact]
    public void MenusOpenAndEscapeClosesThem()
    {
        Launch();
        Assert.Equal(ModeSelect, Panels(Do("click startButton")));
        Assert.Equal(Menu, Panels(Do("click returnButton")));
        Assert.Equal("panels: ExitButton returnButton PauseButton Page1 Shop_UI", Panels(Do("click startButton", "click ShopButton")));
        // Escape steps back one level each time: from the shop to mode select, then to the menu,
        // then to the exit dialog.
        Assert.Equal(ModeSelect, Panels(Do("escape")));
        Assert.Equal(Menu, Panels(Do("escape")));
        Assert.Equal(Menu + " Exit_UI", Panels(Do("escape")));
    }

    [Fact]
    public void LevelsLayPairsAgainstTheClockForHP()
    {
        Launch();
        Do("click startButton");
        int hp = 50;
        // Each level costs 10 HP, taking 50 to 40, then 30, then 20. The levels lay 3, 5 or 8 rows
        // of four tiles, that is 6, 10 or 16 pairs, against 30, 50 or 100 seconds.
        foreach ((string button, int rows, int seconds) in new[] { ("chujiButton", 3, 30), ("zhongjiButton", 5, 50), ("gaojiButton", 8, 100) })
        {
            string screen = Do("click " + button);
            hp -= 10;
            Assert.Contains("HP_show: " + hp + "\n", screen);
            Assert.Contains("daojishi_num: " + seconds + "秒\n", screen);
            Assert.Equal(rows, Regex.Matches(screen, @"^row \d: card\d+ card\d+ card\d+ card\d+$", RegexOptions.Multiline).Count);
            Assert.Equal(rows * 2, Kinds().Count);
            Assert.All(Kinds(), kind => Assert.Equal(2, kind.Length));
            Do("click Fanhui");
        }

        // With 5 HP, below the 10 a level costs, the level is refused: TimeShow_UI opens and no
        // board is laid.
        Save("Manuml.txt", "5");
        Launch();
        string refused = Do("click startButton", "click chujiButton");
        Assert.Equal(ModeSelect + " TimeShow_UI", Panels(refused));
        Assert.DoesNotContain("row", refused);
        Assert.Equal(ModeSelect, Panels(Do("click Close_TimeButton")));
    }

    [Fact]
    public void TilesTurnAndScoreWhenAlike()
    {
        Launch();
        Do("click startButton", "click chujiButton");
        var kinds = Kinds();
        // Turning one tile shows one --, and its twin scores 10. Two tiles of different kinds add
        // two more --. These stay through 0.6 seconds and turn back within the next 0.1, leaving
        // only the scored pair's two.
        Assert.Single(Regex.Matches(Do(kinds[0][0]), "--"));
        Assert.Contains("Fen_toshow: 10\n", Do(kinds[0][1]));
        Assert.Equal(4, Regex.Matches(Do(kinds[1][0], kinds[2][0]), "--").Count);
        Assert.Equal(4, Regex.Matches(Do("wait 0.6"), "--").Count);
        Assert.Equal(2, Regex.Matches(Do("wait 0.1"), "--").Count);

        // A pair scores 20 in the 5-row level and 30 in the 8-row level.
        foreach ((string button, int score) in new[] { ("zhongjiButton", 20), ("gaojiButton", 30) })
        {
            Do("click Fanhui", "click " + button);
            Assert.Contains("Fen_toshow: " + score + "\n", Do(Kinds()[0]));
        }
    }

    [Fact]
    public void WinKeepsTheBestScore()
    {
        Launch();
        Do("click startButton", "click chujiButton");
        string screen = Win();
        Assert.Equal(ModeSelect.Replace(" returnButton", "").Replace(" ModeSelect_UI", " Over_UI TimeShow diceng"), Panels(screen));
        Assert.Contains("WinorOver: 挑战成功！\n", screen);
        Assert.Contains("xinjilu: 新纪录！\n", screen);
        int score = int.Parse(Regex.Match(screen, @"Fen_toshow: (\d+)").Groups[1].Value);
        // 260 to 289 is 60 for the six pairs at 10 each, plus 200 to 229 more.
        Assert.InRange(score, 60 + 200, 60 + 229);

        // The best score survives a relaunch and a later loss, and the loss shows no new-record
        // line.
        screen = Launch();
        Assert.Contains("chuji: 初级最高分： " + score + "\n", screen);
        screen = Do("click startButton", "click chujiButton", "wait 30");
        Assert.Contains("WinorOver: 挑战失败！\n", screen);
        Assert.DoesNotContain("xinjilu", screen);
        Assert.Contains("chuji: 初级最高分： " + score + "\n", screen);
    }

    [Fact]
    public void LosesWhenTheTimerBarEmpties()
    {
        Launch();
        // The 30-second bar has not run out after 29.8 seconds of waiting, and has run out after
        // 0.1 more.
        Assert.DoesNotContain("Over_UI", Do("click startButton", "click chujiButton", "wait 29.8"));
        string screen = Do("wait 0.1");
        Assert.Equal("panels: ExitButton PauseButton Page1 Over_UI TimeShow diceng", Panels(screen));
        Assert.Contains("WinorOver: 挑战失败！\n", screen);
    }

    [Fact]
    public void TryAgainAfterAWinOrBackToModeSelect()
    {
        Launch();
        Do("click startButton", "click chujiButton");
        Win();
        // Retrying after a win leaves HP at 40 and lays a fresh board of 12 tiles with the result
        // panel closed. After a loss, as the next test shows, a retry takes 10 more.
        string screen = Do("click ChangshiToTry");
        Assert.Contains("HP_show: 40\n", screen);
        Assert.DoesNotContain("Over_UI", screen);
        Assert.Equal(12, Regex.Matches(screen, "card").Count);

        screen = Do("wait 30", "click ToTryButton");
        Assert.Equal(ModeSelect, Panels(screen));
        Assert.DoesNotContain("row", screen);
    }

    [Fact]
    public void TryingALostLevelAgainLaysOnlyTheNewBoard()
    {
        Launch();
        Do("click startButton", "click chujiButton");
        // A tile left half-turned when the level is lost is dropped: the retry holds only the 12
        // new tiles and no selection.
        Do(Kinds()[0][0], "wait 30");
        string screen = Do("click ChangshiToTry");
        Assert.Equal(12, host.control.Instobj.Count);
        Assert.Equal(12, Regex.Matches(screen, "card").Count);
        Assert.Empty(My_Control.SelectObj);
        Assert.Contains("HP_show: 30\n", screen);
    }

    [Fact]
    public void PauseStopsTheLevelAndFanhuiLeavesIt()
    {
        Launch();
        Do("click startButton", "click chujiButton");
        // Pausing swaps PauseButton for kaishiButton. While paused, the clock stays at 30, a tile
        // click turns nothing and Fanhui does not leave.
        Assert.Equal("panels: ExitButton returnButton Page1 kaishiButton TimeShow diceng", Panels(Do("click PauseButton")));
        string screen = Do("wait 2", Kinds()[0][0], "click Fanhui");
        Assert.Contains("daojishi_num: 30秒\n", screen);
        Assert.DoesNotContain("--", screen);
        Assert.Contains("daojishi_num: 28秒\n", Do("click kaishiButton", "wait 2"));
        screen = Do("click Fanhui");
        Assert.Equal(ModeSelect, Panels(screen));
        Assert.DoesNotContain("row", screen);
    }

    [Fact]
    public void RankingOpensAndCloses()
    {
        Launch();
        Assert.Equal("panels: startButton returnButton PauseButton Page1 paihang_UI", Panels(Do("click paihangButton")));
        Assert.Equal(Menu, Panels(Do("click ClosePaihangButton")));
    }

    [Fact]
    public void ShopPagesAndPurchases()
    {
        Launch();
        Do("click startButton", "click ShopButton");
        // Shop14 turns to the second page and Shop15 turns back. With the store stub answering
        // unpaid, Shop3 shows the failure text and leaves HP as it was, and Shop5 closes the shop.
        Assert.Equal("panels: ExitButton returnButton PauseButton Shop_UI Page2", Panels(Do("click Shop14")));
        Assert.Contains(" Page1 Shop_UI", Do("click Shop15"));
        string screen = Do("click Shop3");
        Assert.Contains("Daoju_show: 支付失败，请重试！\n", screen);
        Assert.Contains("HP_show: 50\n", screen);
        Assert.Equal(ModeSelect, Panels(Do("click Shop5")));

        // Once the store answers paid, Shop2 adds 11 to the 50 HP and greys out, and a second
        // click adds nothing.
        AndroidJavaObject.AnswerPaid();
        screen = Do("click ShopButton", "click Shop2");
        Assert.Equal(ModeSelect, Panels(screen));
        Assert.Contains("HP_show: 61\n", screen);
        Assert.Contains("Daoju_show: 您已成功购买11颗钻石！\n", screen);
        Assert.Equal(Color.gray, GameObject.Find("Shop2").GetComponent<Image>().color);
        Assert.Contains("HP_show: 61\n", Do("click Shop2"));
    }

    [Fact]
    public void StaminaComesBackEveryHalfHourUpToFifty()
    {
        // Starting from 45, the regain clock shows 29分59秒 after one second. HP stays 45 through
        // 1800 seconds and reaches 50 one second later.
        Save("Manuml.txt", "45");
        Launch();
        Assert.Contains("DaoJiShi_show: 29分59秒\n", Do("wait 1"));
        Assert.Contains("HP_show: 45\n", Do("wait 1799"));
        Assert.Contains("HP_show: 50\n", Do("wait 1"));
    }

    [Fact]
    public void ExitSavesWhatTheNextLaunchReadsBack()
    {
        Launch();
        Do("click startButton", "click chujiButton", "click Fanhui");
        // The exit dialog opens from the button, or from a second Escape at mode select, and No
        // closes it. Yes quits, after which the files hold HP 40 and Daoju_2 1, and the next
        // launch reads them back.
        Assert.Contains(" Exit_UI", Panels(Do("click ExitButton")));
        Assert.DoesNotContain("Exit_UI", Panels(Do("click No")));
        Assert.Contains(" Exit_UI", Panels(Do("escape", "escape")));
        Do("click Yes");
        Assert.True(Player.quit);
        Assert.Equal("40", File.ReadAllText(Path.Combine(dir, "Manuml.txt")).Trim());
        Assert.Equal("1", File.ReadAllText(Path.Combine(dir, "Daoju_2.txt")).Trim());
        Assert.Contains("HP_show: 40\n", Launch());
    }
}
