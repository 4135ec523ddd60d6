/*
 * These tests play whole rooms by name through Host.Play, each with a list of text commands, and
 * collect every reported line. They then check that some lines appear and that others never do.
 * InOrder checks that lines come in a given sequence. Many expected lines start with a two-decimal
 * time, so a test also fixes when something happens, not only that it happens.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

// Each room played from the start, as a player would, through its scene and commands.
public class RoomTests
{
    /// <summary>
    /// Fails the test at once if Host.Play returns false. Otherwise it gives back every reported
    /// line in the order it was said.
    /// </summary>
    static List<string> Play(string room, params string[] commands)
    {
        var lines = new List<string>();
        Assert.True(Host.Play(room, commands, lines.Add));
        return lines;
    }

    // The lines that end with that text, in order, each after the one before.
    static void InOrder(List<string> lines, params string[] texts)
    {
        // Starting at -1 makes the first search begin at index 0. Each later search starts just
        // past the previous match, so one line can never satisfy two texts. For example, texts
        // "a","b" against lines ["x b","y a","z b"] find "a" at 1 and then "b" at 2, not at 0.
        int at = -1;
        foreach (var text in texts)
        {
            // A line matches if it is exactly the text or ends with a space and then the text. So
            // "FailPanel shown" matches "1.00 FailPanel shown" but not "xFailPanel shown".
            at = lines.FindIndex(at + 1, l => l == text || l.EndsWith(" " + text));
            Assert.True(at >= 0, text + " missing in order from:\n" + string.Join("\n", lines));
        }
    }

    [Fact]
    public void Room1_2TheRabbitOnItsTargetWins()
    {
        var lines = Play("Room1_2", "click GetBigRabbit", "close", "drag BigRabbit target", "click ShowWin", "wait 1.5");
        InOrder(lines, "animator Success", "bigRabbit(Clone) destroyed");
        // The rabbit is accepted, the room plays its success animation and the clone is destroyed
        // before the panel opens at 1.00.
        Assert.Contains("1.00 SuccessPanel shown", lines);
    }

    [Fact]
    public void Room1_2TheBellFailsAndTheRabbitIsRefusedMeanwhile()
    {
        var lines = Play("Room1_2", "click GetBigRabbit", "close", "click OnClickBell", "drag BigRabbit target", "click ShowFail", "wait 1.5", "click Open");
        InOrder(lines, "sound Sound/2_bell", "animator Fail2", "1.00 FailPanel shown");
        // The drag comes while the bell's failure is under way, so the rabbit must be neither
        // consumed nor rewarded.
        Assert.DoesNotContain(lines, l => l.EndsWith("destroyed") || l.EndsWith("Success"));
        Assert.True(Room1_2.ins.door.interactable);
    }

    [Fact]
    public void Room1_8TheCakeOnItsTargetWinsAndTheForkEndsTheRound()
    {
        // The first Play shows that the cake alone wins at 0.00, with no wait. The second shows
        // that a fork dropped first ends the round, so the later cake drop neither wins nor
        // destroys the cake.
        Assert.Contains("0.00 SuccessPanel shown", Play("Room1_8", "drag Cake cakeTarget"));
        var lines = Play("Room1_8", "drag Fork cakeTarget", "drag Cake cakeTarget", "wait 0.1");
        InOrder(lines, "FailPanel shown", "Fork(Clone) destroyed");
        Assert.DoesNotContain(lines, l => l.EndsWith("SuccessPanel shown") || l.EndsWith("Cake(Clone) destroyed"));
    }

    [Fact]
    public void Room1_11TwoThrowsBringTheWindThatWinsOnce()
    {
        var lines = Play("Room1_11", "click GetCrab", "close", "drag Crab yasuo", "wait 0.5", "click GetWatermelon", "close",
            "drag Watermelon yasuo", "wait 0.5", "click PlayWind", "wait 1.5");
        InOrder(lines, "text 哈撒奇!", "dragItemCrab(Clone) destroyed", "dragItemWatermelon(Clone) destroyed", "wind shown", "SuccessPanel shown");
        // Two throws followed by the wind must give exactly one success panel.
        Assert.Single(lines, l => l.EndsWith("SuccessPanel shown"));
        // The same crab dropped on the child fails at once.
        Assert.Contains("0.00 FailPanel shown", Play("Room1_11", "click GetCrab", "close", "drag Crab child"));
    }

    [Fact]
    public void Room1_6TheMonkeysVinesMakeTheJumpThatWins()
    {
        var lines = Play("Room1_6", "click ClickBird", "wait 1.1", "click ClickBox", "close", "drag Banna childRoot", "wait 2.1",
            "click GetTeng Teng[0]", "close", "click GetTeng Teng[1]", "close", "click GetTeng Teng[2]", "close", "drag TengTwo childRoot", "wait 1.6");
        InOrder(lines, "1.00 birdRoot hidden", "Teng[0] shown", "Teng[1] shown", "Teng[2] shown",
            "dragItemTeng(Clone) destroyed", "dragItemTeng(Clone) destroyed", "dragItemTengTwo(Clone) shown", "dragItemTengTwo(Clone) destroyed");
        // The waits before the vine drop add up to 3.20, so the success comes 1.40 after that
        // drop.
        Assert.Contains("4.60 SuccessPanel shown", lines);
    }

    [Fact]
    public void Room1_6FailsEachWay()
    {
        var lines = Play("Room1_6", "click ClickBox", "close", "drag Banna childRoot", "wait 3");
        // Without the bird clicked first, the banana brings no monkey and consumes nothing.
        Assert.DoesNotContain(lines, l => l.EndsWith("MonkeyRoot shown") || l.EndsWith("destroyed"));
        // The three jumps fail at different times. A bare jump fails at 1.40, a jump with the rope
        // worn at 1.60, and one with the rope also clicked at 2.40. These times tell the paths
        // apart.
        Assert.Contains("1.40 FailPanel shown", Play("Room1_6", "click PlayerJump", "wait 2"));
        InOrder(Play("Room1_6", "click WearRoap", "click PlayerJump", "wait 3"), "roaps[4] shown", "roaps[6] shown", "1.60 FailPanel shown");
        InOrder(Play("Room1_6", "click WearRoap", "click ClickRoap", "click PlayerJump", "wait 3"),
            "roaps[4] shown", "roaps[5] shown", "roaps[6] shown", "2.40 FailPanel shown");
        Assert.Contains("1.40 FailPanel shown", Play("Room1_6", "click GetSnake", "close", "drag Snake childRoot", "wait 2"));
        lines = Play("Room1_6", "click ClickBird", "wait 1.1", "click ClickBox", "close", "drag Banna childRoot", "wait 2.1", "click Open");
        // Reopening at 3.20 hides the grown vine and shows its default one again.
        InOrder(lines, "2.60 Teng[2] shown", "3.20 Teng[2] hidden", "3.20 DefaultTeng[2] shown");
    }

    [Fact]
    public void Room1_7TheFullPacketWinsAfterTheDoorOpens()
    {
        var lines = Play("Room1_7", "click OpenDoor", "wait 1", "click GetRedPakcage_GXFC", "close", "drag RedPakcage_GXFC Child", "wait 2");
        // 3.00 is the sum of the two waits.
        Assert.Contains("3.00 SuccessPanel shown", lines);
    }

    [Fact]
    public void Room1_7AnEmptyPacketFailsAndPacketsAreRefusedBeforeTheDoorAndWhileOneIsChecked()
    {
        var lines = Play("Room1_7", "click GetRedPakcage_DJDL", "close", "drag RedPakcage_DJDL Child", "click OpenDoor", "wait 1",
            "click GetRedPakcage_GXFC", "close", "drag RedPakcage_DJDL Child", "drag RedPakcage_GXFC Child", "wait 3");
        InOrder(lines, "1.00 dragItemPakcage_DJDL(Clone) destroyed", "text 居然拿空的来糊弄我！", "3.50 FailPanel shown");
        // Only the empty packet is consumed. That single destroyed line, at 1.00, comes after the
        // door opens, so the drop before the door was refused. The full packet dragged while the
        // empty one was being checked was refused too.
        Assert.Single(lines, l => l.EndsWith("destroyed"));
        Assert.DoesNotContain(lines, l => l.EndsWith("SuccessPanel shown"));
    }

    [Fact]
    public void Room1_10TheUmbrellaStopsTheCar()
    {
        var lines = Play("Room1_10", "click GetYJS", "close", "drag YJS carMove", "click ClickZhaoPai", "wait 10");
        InOrder(lines, "0.00 YJSsit shown", "1.00 SuccessPanel shown");
        // The wait of 10 runs past the 8.40 oil failure that the next test shows, so the seated
        // umbrella holds the car past that time.
        Assert.DoesNotContain(lines, l => l.EndsWith("FailPanel shown"));
    }

    [Fact]
    public void Room1_10FailsByTheOilOrTheSignAndTheFootballStopsTheChildOnce()
    {
        InOrder(Play("Room1_10", "wait 9"), "8.40 oils[3] shown", "8.40 FailPanel shown");
        Assert.Contains("1.20 FailPanel shown", Play("Room1_10", "click ClickZhaoPai", "wait 1.5"));
        // The football is fetched and dropped twice, but only one drop is consumed.
        var lines = Play("Room1_10", "click GetFootball", "close", "click GetFootball", "close", "drag Football child", "drag Football child");
        InOrder(lines, "childs[1] shown", "ball shown");
        Assert.Single(lines, l => l.EndsWith("destroyed"));
        lines = Play("Room1_10", "click GetYJS", "close", "wait 8.1", "drag YJS carMove", "wait 1");
        // Dropped after 8.1 seconds, the umbrella is no longer accepted.
        Assert.DoesNotContain(lines, l => l.EndsWith("YJSsit shown") || l.EndsWith("destroyed"));
    }

    [Fact]
    public void Room1_13TheArrowsScrollBetweenTheViews()
    {
        var lines = Play("Room1_13", "click RightBtnClick", "click RightBtnClick", "wait 0.5", "show scrollbar", "click LeftBtnClick", "wait 0.6", "show scrollbar");
        InOrder(lines, "0.00 rightBtn hidden", "0.50 leftBtn shown", "scrollbar shown at (0.00, 0.00, 0.00), value 1",
            "0.50 leftBtn hidden", "1.00 rightBtn shown", "value 0");
        // Two quick right clicks hide the right arrow only once.
        Assert.Single(lines, l => l.EndsWith("rightBtn hidden"));
    }
}
