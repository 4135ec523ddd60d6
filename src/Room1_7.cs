/*
 * Runs a room where one of three red packages must be used after the door opens. Open resets the
 * pendulum, the sofa, the package buttons and the child frame, and restarts the door knocking.
 * OpenDoor stops the knocking, and one second later ShowOthers reaches the state that unlocks
 * package use. Each Get method hides a package button and hands out a drag item. Each Use method
 * claims UsingPackage, so only one package is ever checked per Open. DJDL and WSRY run
 * HaveNotMoney, which ends in ShowFail, and GXFC runs HaveMoney, which ends in ShowWin.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Room1_7 : BaseRoom
{
    public static Room1_7 ins;
    public BaseRoom nextRoom;
    public Transform zhongBai;
    public Transform sofa;
    public Transform sofaOpen;
    public Transform sofaClose;
    public Transform doorOpen;
    public Transform doorClose;
    public GameObject[] other;
    public GameObject[] child;
    /// <summary>
    /// Kept so that the knocking can be killed before it is rebuilt or when the door opens.
    /// </summary>
    Sequence Doorsequence;

    /// <summary>
    /// Holds the button of the package being checked. Each Use method sets it, and only Open clears
    /// it.
    /// </summary>
    public GameObject UsingPackage;
    public GameObject btnPakcage_DJDL;
    public Sprite spritePakcage_DJDL;
    public DragItem dragItemPakcage_DJDL;
    public GameObject btnPakcage_WSRY;
    public Sprite spritePakcage_WSRY;
    public DragItem dragItemPakcage_WSRY;
    public GameObject btnPakcage_GXFC;
    public Sprite spritePakcage_GXFC;
    public DragItem dragItemPakcage_GXFC;

    public override void Open()
    {
        ins = this;

        base.Open();
        UsingPackage = null;
        // Each coroutine is started by name, so stopping it by the same name cancels any that are
        // still running from an earlier visit.
        StopCoroutine("ShowOthers");
        StopCoroutine("_OpenHat");
        StopCoroutine("HaveNotMoney");
        StopCoroutine("HaveMoney");
        zhongBai.DOKill();
        // The pendulum starts at -5 degrees and swings to 5 degrees and back without end, 1 s per
        // swing.
        zhongBai.eulerAngles = new Vector3(0, 0, -5);
        zhongBai.DORotate(new Vector3(0, 0, 5), 1).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
        sofa.GetComponent<Button>().interactable = true;
        // The sofa is snapped back to its open spot and made clickable again. OnSofaClick slides
        // it to sofaClose.
        sofa.transform.position = sofaOpen.transform.position;
        CloseDoor();
        SetIndex(child, 0);
        btnPakcage_DJDL.SetActive(true);
        btnPakcage_WSRY.SetActive(true);
        btnPakcage_GXFC.SetActive(true);
    }

    public IEnumerator ShowOthers()
    {
        // other[1] becomes active 1 s after the door opens. The Use methods check for this state.
        SetIndex(other, 0);
        yield return new WaitForSeconds(1);
        SetIndex(other, 1);
    }

    public void OnSofaClick()
    {
        sofa.GetComponent<Button>().interactable = false;
        sofa.transform.DOMove(sofaClose.transform.position, 0.5f);
    }

    public void CloseDoor()
    {
        SoundControl.Instance.PlaySound("OpenCloseDoor");

        doorOpen.gameObject.SetActive(false);
        doorClose.gameObject.SetActive(true);
        // The scale is reset because a killed pulse can leave the door part-way through its 1.05
        // scale.
        doorClose.transform.localScale = Vector3.one;


        if (Doorsequence != null)
        {
            Doorsequence.Kill();
        }
        Doorsequence = DOTween.Sequence();
        // Each of the three pulses scales to 1.05 and back in 0.2 s and plays a click, so one
        // knock burst lasts 0.6 s.
        Doorsequence.Append(doorClose.DOScale(1.05f, 0.1f).SetLoops(2, LoopType.Yoyo).OnStart(() =>
        {
            SoundControl.Instance.PlaySound("ClickDoor");
        }));
        Doorsequence.Append(doorClose.DOScale(1.05f, 0.1f).SetLoops(2, LoopType.Yoyo).OnStart(() =>
        {
            SoundControl.Instance.PlaySound("ClickDoor");
        }));
        Doorsequence.Append(doorClose.DOScale(1.05f, 0.1f).SetLoops(2, LoopType.Yoyo).OnStart(() =>
        {
            SoundControl.Instance.PlaySound("ClickDoor");
        }));
        // The burst starts after a 2 s delay and repeats until OpenDoor, or a later CloseDoor,
        // kills it.
        Doorsequence.Play().SetDelay(2).SetLoops(-1);
    }

    public void OpenDoor()
    {
        SoundControl.Instance.PlaySound("OpenCloseDoor");

        doorOpen.gameObject.SetActive(true);
        doorClose.gameObject.SetActive(false);
        if (Doorsequence != null)
        {
            Doorsequence.Kill();
        }

        // Started by name so that Open can stop it with StopCoroutine.
        StartCoroutine("ShowOthers");
    }

    public void GetRedPakcage_DJDL()
    {
        btnPakcage_DJDL.SetActive(false);
        TipPanel.ins.Show(spritePakcage_DJDL, () =>
        {
            DragItemRoot.ins.AddItem(dragItemPakcage_DJDL);
        });
    }

    /// <summary>
    /// Returning true lets the dropped item destroy itself. This package always leads to the
    /// failing HaveNotMoney sequence.
    /// </summary>
    public bool UseRedPakcage_DJDL()
    {
        if (UsingPackage != null)
        {
            //不能同时检查2个红包
            return false;
        }
        // other[1] is activated only by ShowOthers, so this also means OpenDoor ran at least 1 s
        // earlier.
        if (other[1].activeInHierarchy == false)
        {
            //未打开房门不能使用红包
            return false;
        }


        UsingPackage = btnPakcage_DJDL;
        StartCoroutine("HaveNotMoney");
        return true;
    }

    public void GetRedPakcage_WSRY()
    {
        btnPakcage_WSRY.SetActive(false);
        TipPanel.ins.Show(spritePakcage_WSRY, () =>
        {
            DragItemRoot.ins.AddItem(dragItemPakcage_WSRY);
        });
    }

    public bool UseRedPakcage_WSRY()
    {
        if (UsingPackage != null)
        {
            //不能同时检查2个红包
            return false;
        }
        if (other[1].activeInHierarchy == false)
        {
            //未打开房门不能使用红包
            return false;
        }

        UsingPackage = btnPakcage_WSRY;
        StartCoroutine("HaveNotMoney");
        return true;
    }

    public void GetRedPakcage_GXFC()
    {
        btnPakcage_GXFC.SetActive(false);
        // Frame 3 matches the frame _OpenHat shows once this button is gone.
        SetIndex(child, 3);
        TipPanel.ins.Show(spritePakcage_GXFC, () =>
        {
            DragItemRoot.ins.AddItem(dragItemPakcage_GXFC);
        });
    }

    /// <summary>
    /// Same guards as the other packages, but this one starts HaveMoney, the only path to ShowWin.
    /// </summary>
    public bool UseRedPakcage_GXFC()
    {
        if (UsingPackage != null)
        {
            //不能同时检查2个红包
            return false;
        }
        if (other[1].activeInHierarchy == false)
        {
            //未打开房门不能使用红包
            return false;
        }


        UsingPackage = btnPakcage_GXFC;
        StartCoroutine("HaveMoney");
        return true;
    }

    public void OpenHat()
    {
        StartCoroutine("_OpenHat");
    }

    /// <summary>
    /// Shows frame 1 for 0.2 s, then frame 2 while the GXFC package is still untaken, or frame 3
    /// after it is taken.
    /// </summary>
    public IEnumerator _OpenHat()
    {
        SetIndex(child, 1);
        yield return new WaitForSeconds(0.2f);
        if (btnPakcage_GXFC.activeSelf)
        {
            SetIndex(child, 2);
        }
        else
        {
            SetIndex(child, 3);
        }
    }

    public void CloseHat()
    {
        SetIndex(child, 0);
    }

    /// <summary>
    /// Waits 0.5 s, shows other frame 2, and after 1.5 s more sets child frame 4 and wins, 2 s in
    /// all.
    /// </summary>
    public IEnumerator HaveMoney()
    {
        yield return new WaitForSeconds(0.5f);
        SetIndex(other, 2);
        yield return new WaitForSeconds(1.5f);
        SetIndex(child, 4);
        ShowWin();
    }

    /// <summary>
    /// Runs for 2.5 s in all, stepping other through frames 3, 4 and 5 and showing a text line,
    /// then ends with child frame 5 and ShowFail.
    /// </summary>
    public IEnumerator HaveNotMoney()
    {
        yield return new WaitForSeconds(0.5f);
        SetIndex(other, 3);
        yield return new WaitForSeconds(1.5f);
        SetIndex(other, 4);
        TextManager.ins.SetText("居然拿空的来糊弄我！");
        yield return new WaitForSeconds(0.5f);
        SetIndex(other, 5);
        SetIndex(child, 5);
        ShowFail();
    }
}
