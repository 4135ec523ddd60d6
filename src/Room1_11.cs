/*
 * Runs a beach scene whose crab and watermelon are collected and dropped on the child or on yasuo.
 * Crab and Watermelon forward each drop to the matching Room1_11 method and destroy themselves
 * only when it returns true. Those methods and PlayWind all check and clear canInput first. A drop
 * on the child ends in a fail with input left closed. Each hit on yasuo reopens input after a
 * short animation and counts toward showing the wind, and PlayWind leads to the win.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Any target other than child or yasuo, or a refused call, returns false and the crab stays.
/// </summary>
public class Crab : DragItem
{
    public Transform child;
    public Transform yasuo;
    protected override bool OnTargetAction(Transform targetTrans)
    {
        if (targetTrans.Equals(child))
        {
            if (Room1_11.ins.childUseCrab())
            {
                Destroy(gameObject);
                return true;
            }
        }
        else if (targetTrans.Equals(yasuo) && Room1_11.ins.yasuoUseCrab())
        {
            Destroy(gameObject);
            return true;
        }
        return false;
    }
}

public class Room1_11 : BaseRoom
{
    public static Room1_11 ins;
    public Transform sea, seaStart, seaEnd;
    public Transform crab, crabStart, crabEnd;
    public Transform wind, windStart, windEnd;
    public GameObject[] yasuos;
    public GameObject[] childs;

    public Transform crabBehit;
    public Transform watermelonBehit;


    bool canInput;

    public GameObject watermelon;
    public Transform[] starsPos;
    public Transform[] stars;

    public Sprite spriteCrab;
    public DragItem dragItemCrab;

    public Sprite spriteWatermelon;
    public DragItem dragItemWatermelon;

    int windIndex;

    public GameObject childWatermelon;

    public Transform yasuoStart, yasuoEnd;

    public Transform yasuoRoot;

    public Transform childWinStart, childWinEnd;
    public Transform childWin;

    public GameObject childRoot;
    public override void Open()
    {
        base.Open();
        // Killing before restarting keeps a reopened scene from stacking a second endless loop on
        // the sea or the crab.
        crab.DOKill();
        sea.DOKill();
        wind.DOKill();
        ins = this;
        sea.position = seaStart.position;
        sea.DOMove(seaEnd.position, 2).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);

        canInput = true;
        crab.gameObject.SetActive(true);
        crab.position = crabStart.position;
        // With a plain -1 loop the crab walks from crabStart to crabEnd in 8 seconds, then jumps
        // back and walks again.
        crab.DOMove(crabEnd.position, 8).SetEase(Ease.InOutQuad).SetLoops(-1);
        wind.gameObject.SetActive(false);
        wind.position = windStart.position;

        crabBehit.gameObject.SetActive(false);
        watermelonBehit.gameObject.SetActive(false);

        watermelon.gameObject.SetActive(true);

        SetIndex(yasuos, 0);
        SetIndex(childs, 0);

        yasuoRoot.DOKill();
        yasuoRoot.position = yasuoStart.position;

        childWin.DOKill();
        childWin.gameObject.SetActive(false);
        childRoot.gameObject.SetActive(true);
        childWin.position = childWinStart.position;

        // windIndex counts hits on yasuo; the wind is shown when it reaches exactly 2.
        windIndex = 0;
    }

    void PlayStarAni()
    {
        // Each path visits the three positions in the same cyclic order from a different start and
        // returns to it, so the stars chase each other round the triangle once a second.
        Vector3[] FirstPath = new Vector3[] { starsPos[0].position, starsPos[1].position, starsPos[2].position, starsPos[0].position };
        Vector3[] SecondPath = new Vector3[] { starsPos[1].position, starsPos[2].position, starsPos[0].position, starsPos[1].position };
        Vector3[] ThirdPath = new Vector3[] { starsPos[2].position, starsPos[0].position, starsPos[1].position, starsPos[2].position };

        // Only stars 0 to 2 get a path, and starsPos needs at least as many entries as stars
        // because each star is placed at starsPos[i].
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].DOKill();
            stars[i].transform.position = starsPos[i].transform.position;
            if (i == 0)
            {
                stars[i].DOPath(FirstPath , 1 , PathType.Linear , PathMode.Full3D ,10).SetEase(Ease.Linear).SetLoops(-1);
            }
            else if(i == 1)
            {
                stars[i].DOPath(SecondPath , 1 , PathType.Linear , PathMode.Full3D ,10 ).SetEase(Ease.Linear).SetLoops(-1);
            }
            else if (i == 2)
            {
                stars[i].DOPath(ThirdPath , 1 , PathType.Linear , PathMode.Full3D ,10).SetEase(Ease.Linear).SetLoops(-1);
            }
        }
    }

    public void PlayWind()
    {

        if(!canInput)
        {
            return;
        }
        canInput = false;
        SetIndex(yasuos, 1);
        wind.gameObject.SetActive(true);
        // Both this tween, after 1 second, and ShowChildWin, after 0.9 seconds, end in ShowWin.
        wind.DOMove(windEnd.position, 1).SetEase(Ease.Linear).OnComplete(ShowWin);
        ShowChildWin();
    }

    public void GetCrab()
    {
        crab.gameObject.SetActive(false);
        TipPanel.ins.Show(spriteCrab, () => { DragItemRoot.ins.AddItem(dragItemCrab); });
    }
    public void GetWatermelon()
    {
        watermelon.gameObject.SetActive(false);
        TipPanel.ins.Show(spriteWatermelon, () => { DragItemRoot.ins.AddItem(dragItemWatermelon); });
    }

    public bool yasuoUseCrab()
    {
        if(!canInput)
        {
            return false;
        }
        canInput = false;
        TextManager.ins.SetText("哈撒奇!");
        // The sprite is reset to full size, held for 0.2 seconds, then shrunk over 0.2 seconds;
        // only after that are input and yasuo's frame restored.
        crabBehit.localScale = Vector3.one;
        crabBehit.gameObject.SetActive(true);
        SetIndex(yasuos, 2);
        crabBehit.DOScale(Vector3.zero, 0.2f).OnComplete(() => {
            canInput = true;
            SetIndex(yasuos, 0);
            windIndex++;
            if(windIndex==2)
            {
                wind.gameObject.SetActive(true);
            }
        }).SetDelay(0.2f);
        return true;
    }
    public bool yasuoUseWatermelon()
    {
        if (!canInput)
        {
            return false;
        }
        canInput = false;
        TextManager.ins.SetText("哈撒奇!");
        watermelonBehit.localScale = Vector3.one;
        watermelonBehit.gameObject.SetActive(true);
        SetIndex(yasuos, 2);
        watermelonBehit.DOScale(Vector3.zero, 0.2f).OnComplete(() => {
            // Only the watermelon hit also starts the looping star animation.
            PlayStarAni();
            canInput = true;
            SetIndex(yasuos, 0);
            windIndex++;
            if(windIndex==2)
            {
                wind.gameObject.SetActive(true);
            }
        }).SetDelay(0.2f);

        return true;
    }

    public bool childUseWatermelon()
    {
        if(!canInput)
        {
            return false;
        }
        canInput = false;
        childWatermelon.SetActive(true);
        // The second tween targets the point yasuo has already reached, which adds only a 0.1
        // second pause before the fail. canInput is never restored, so the fail is final.
        yasuoRoot.DOMove(yasuoEnd.position, 0.5f).OnComplete(() => {
            SetIndex(yasuos, 1);
            childWatermelon.SetActive(false);
            yasuoRoot.DOMove(yasuoEnd.position, 0.1f).OnComplete(() => {
                SetIndex(childs, 2);
                ShowFail();
            });
        });
        return true;
    }

    public bool childUseCrab()
    {
        if(!canInput)
        {
            return false;
        }
        // Input also stays closed after this fail.
        canInput = false;
        SetIndex(childs, 1);
        ShowFail();
        return true;
    }

    public void ShowChildWin()
    {
        
        // The 0.4 second delay runs before OnStart, so the normal child stays shown until childWin
        // replaces it and slides for 0.5 seconds to childWinEnd.
        childWin.DOMove(childWinEnd.position, 0.5f).SetDelay(0.4f).OnStart(() => {
            childRoot.gameObject.SetActive(false);
            childWin.gameObject.SetActive(true);
        }).
        OnComplete(() => {
            ShowWin();
        });
    }
}

/// <summary>
/// Same routing as Crab, to childUseWatermelon and yasuoUseWatermelon.
/// </summary>
public class Watermelon : DragItem
{
    public Transform child;
    public Transform yasuo;
    protected override bool OnTargetAction(Transform targetTrans)
    {
        if (targetTrans.Equals(child))
        {
            if (Room1_11.ins.childUseWatermelon())
            {
                Destroy(gameObject);
                return true;
            }
        }
        else if (targetTrans.Equals(yasuo) && Room1_11.ins.yasuoUseWatermelon())
        {
            Destroy(gameObject);
            return true;
        }
        return false;
    }
}
