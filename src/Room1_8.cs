using UnityEngine;

/// <summary>
/// The cake room: the cake on its target wins; the cake on the child, the fork, the knife and the
/// game-boy stick each fail. The first outcome ends the round, so later uses are refused until Open.
/// </summary>
public class Room1_8 : BaseRoom
{
    public static Room1_8 ins;
    bool isOver;

    public override void Open()
    {
        base.Open();
        ins = this;
        isOver = false;
    }

    public bool UseCakeCorrect()
    {
        return End(true);
    }

    public bool UseCakeWrong()
    {
        return End(false);
    }

    public bool UseFork()
    {
        return End(false);
    }

    public bool UseKnife()
    {
        return End(false);
    }

    public bool UseGameboyStick()
    {
        return End(false);
    }

    bool End(bool win)
    {
        if (isOver)
        {
            return false;
        }
        isOver = true;
        if (win)
        {
            ShowWin();
        }
        else
        {
            ShowFail();
        }
        return true;
    }
}
