/*
 * Runs a timed scene: Open resets every moving part and starts three tween chains together, the
 * car driving toward the oil, the child walking out and back, and the ball rolling across. When
 * the car reaches its first target, or the sign that ClickZhaoPai knocks into it lands, TouchOil
 * plays the oil frames and shows the fail. UseYJS instead stops the car and shows the win after a
 * second. UseFootBall freezes the ball and the child, with the ball held in the child's hand.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene where a car drives in and hits oil unless the player intervenes; the first outcome to fire
/// blocks the others through CanclickZhaopai, usedFootBall and isFail.
/// </summary>
public class Room1_10 : BaseRoom
{
    public static Room1_10 ins;
    public Transform carMove, startCarmove, carMoveTarget1, carMoveTarget2;
    public Transform oil;
    public GameObject[] oils;

    public Transform child;
    public Transform childStart, childRight;
    public GameObject[] childs;

    public Transform YJSsit;

    public Transform zhaoPai, zhaoPaiHit;
    public Transform zhaoPaiStart, zhaoPaiPos1, zhaoPaiPos2;
    public bool isFail;
    public Transform ball, ballStart, ballEnd;
    public Transform handBallPoint;

    public GameObject btnFootball;
    public Sprite spriteFootball;
    public DragItem dragItemFootball;
    bool usedFootBall;

    public GameObject btnYJS;
    public Sprite spritebtnYJS;
    public DragItem dragItembtnYJS;

    public GameObject btnP1;
    public Sprite spritebtnP1;
    public DragItem dragItembtnP1;


    public GameObject btnP2;
    public Sprite spritebtnP2;
    public DragItem dragItembtnP2;

    public GameObject btnP3;
    public Sprite spritebtnP3;
    public DragItem dragItembtnP3;

    bool CanclickZhaopai;
    public override void Open()
    {
        base.Open();
        ins = this;
        // Tweens, the oil coroutine and the pending sign-hit and umbrella timers are cleared before
        // resetting positions, so a reopened scene gets no callbacks from the previous run.
        ball.DOKill();
        StopCoroutine("TouchOil");
        TimerManager.Destroy("WaitzhaoPaiHit");
        TimerManager.Destroy("delayYJSWin");
        carMove.DOKill();
        zhaoPai.DOKill();
        child.DOKill();
        carMove.transform.position = startCarmove.position;
        carMove.transform.localScale = startCarmove.localScale;

        StartCarmove();

        SetIndex(childs, 0);
        SetIndex(oils , -1);

        child.transform.position = childStart.position;
        child.transform.localScale = Vector3.one;

        ball.transform.position = ballStart.position;

        StartPlayer();
        StartBall();

        usedFootBall = false;

        btnYJS.SetActive(true);
        YJSsit.gameObject.SetActive(false);

        btnP1.SetActive(true);
        btnP2.SetActive(true);
        btnP3.SetActive(true);

        zhaoPaiHit.gameObject.SetActive(false);
        // CanclickZhaopai gates ClickZhaoPai and UseYJS; it goes false when either of them runs or
        // when TouchOil starts.
        CanclickZhaopai = true;
        zhaoPai.transform.position = zhaoPaiStart.transform.position;
        zhaoPai.transform.rotation = zhaoPaiStart.transform.rotation;
        zhaoPai.transform.localScale = zhaoPaiStart.transform.localScale;

        isFail = false;

        btnFootball.SetActive(true);
    }

    public void StartPlayer()
    {
        // Each leg lasts 4 * 0.925 = 3.7 seconds; with the 0.4 second pause the round trip takes
        // 7.8 seconds and then stops.
        child.transform.DOMove(childRight.transform.position, 4 * 0.925f).SetEase(Ease.Linear).OnComplete(() =>
        {
            SetIndex(childs, 3);
            child.transform.DOMove(childStart.transform.position, 4 * 0.925f).SetEase(Ease.Linear).OnStart(() =>
            {
                // Set in OnStart so the mirror flip waits out the 0.4 second delay.
                child.transform.localScale = new Vector3(-1, 1, 1);
                SetIndex(childs, 0);
            }).SetDelay(0.4f).OnComplete(() =>
            {
                child.transform.localScale = Vector3.one;
            });
        });
    }
    public void StartCarmove()
    {
        carMove.DOScale(carMoveTarget1.localScale, 8).SetEase(Ease.Linear);
        // Killing carMove, as UseYJS and ClickZhaoPai do, stops this leg without running its
        // OnComplete, so TouchOil is not started from the car path.
        carMove.DOMove(carMoveTarget1.position, 8).SetEase(Ease.Linear).OnComplete(() =>
        {
            carMove.DOScale(carMoveTarget2.localScale, 3).SetEase(Ease.Linear);
            // TouchOil starts as the final 3 second leg begins, so the fail plays while the car is
            // still sliding on.
            StartCoroutine("TouchOil");
            carMove.DOMove(carMoveTarget2.position, 3).SetEase(Ease.Linear);
        });
    }

    public void StartBall()
    {
        ball.DOMove(ballEnd.position, 4).SetEase(Ease.Linear);
        ball.DOLocalRotate(new Vector3(0, 0, -360), 4, RotateMode.FastBeyond360).SetEase(Ease.Linear);
    }

    public IEnumerator TouchOil()
    {
        CanclickZhaopai = false;
        yield return new WaitForSeconds(0.1f);
        // The four oil frames appear 0.1 seconds apart, the last one 0.4 seconds after the start.
        SetIndex(oils , 0);
        yield return new WaitForSeconds(0.1f);
        SetIndex(oils , 1);
        yield return new WaitForSeconds(0.1f);
        SetIndex(oils , 2);
        yield return new WaitForSeconds(0.1f);
        SetIndex(oils , 3);

        SetIndex(childs , 2);

        // TouchOil can run twice when the car reaches carMoveTarget1 while the sign is in flight;
        // a run that reaches this check after isFail is set skips ShowFail.
        if(!isFail)
        {
            // A pending umbrella win, if any, is cancelled here.
            TimerManager.Destroy("delayYJSWin");
            if(usedFootBall)
            {
                // The football button, held at the child's hand, drops 400 local units over 0.5
                // seconds with a bounce.
                ball.DOLocalMoveY(-400, 0.5f).SetEase(Ease.OutBounce);
            }

            ShowFail();
        }
        isFail = true;
    }

    public bool UseFootBall()
    {
        if(usedFootBall == true)
        {
            return false;
        }
        // A repeated call returns false and changes nothing. The first call freezes the ball and
        // the child where they stand and reuses btnFootball as the ball in hand.
        ball.DOKill();
        child.DOKill();
        SetIndex(childs, 1);
        btnFootball.SetActive(true);
        btnFootball.transform.position = handBallPoint.position;
        usedFootBall = true;
        return true;
    }

    public void GetFootball()
    {
        // Once the ball is in hand, clicking that button does nothing, so the item is collected
        // only once.
        if(usedFootBall)
        {
            return;
        }
        btnFootball.SetActive(false);
        TipPanel.ins.Show(spriteFootball, () => { DragItemRoot.ins.AddItem(dragItemFootball); });
    }

    public void GetYJS()
    {
        btnYJS.SetActive(false);
        TipPanel.ins.Show(spritebtnYJS, () => { DragItemRoot.ins.AddItem(dragItembtnYJS); });
    }
    /// <summary>
    /// Stopping the car keeps TouchOil from starting from the car's path, and closing the sign path
    /// keeps it from starting there, so the win follows 1 second later.
    /// </summary>
    public bool UseYJS()
    {
        if(!CanclickZhaopai)
        {
            return false;
        }
        CanclickZhaopai = false;
        carMove.DOKill();
        YJSsit.gameObject.SetActive(true);
        // Open and TouchOil destroy this named timer. When it fires, it stops the child's walk,
        // shows frame 1 and calls ShowWin one second after use.
        TimerManager.AddDelayTimer(
            "delayYJSWin",
            1,
            (args) =>
            {
                child.DOKill();
                SetIndex(childs, 1);
                ShowWin();
            }
        );
        return true;
    }

    public void GetP1()
    {
        btnP1.SetActive(false);
        TipPanel.ins.Show(spritebtnP1, () => { DragItemRoot.ins.AddItem(dragItembtnP1); });
    }
    public void GetP2()
    {
        btnP2.SetActive(false);
        TipPanel.ins.Show(spritebtnP2, () => { DragItemRoot.ins.AddItem(dragItembtnP2); });
    }
    public void GetP3()
    {
        btnP3.SetActive(false);
        TipPanel.ins.Show(spritebtnP3, () => { DragItemRoot.ins.AddItem(dragItembtnP3); });
    }

    public void ClickZhaoPai()
    {
        if (!CanclickZhaopai)
        {
            return;
        }
        CanclickZhaopai = false;
        SetIndex(childs, 3);
        child.DOKill();
        // The sign flies for 0.5 seconds to where the car is at the moment of the click; the car
        // is stopped only on arrival, so it keeps moving meanwhile.
        zhaoPai.DOMove(carMove.position, 0.5f).OnComplete(() => {
            carMove.DOKill();
            SetIndex(childs, 2);
            zhaoPaiHit.gameObject.SetActive(true);
            TimerManager.AddDelayTimer("WaitzhaoPaiHit", 0.1f, (args) => { zhaoPaiHit.gameObject.SetActive(false); });
            zhaoPai.DOMove(zhaoPaiPos1.position, 0.3f);
            zhaoPai.DOScale(zhaoPaiPos1.localScale, 0.3f);
            // TouchOil starts when the sign reaches zhaoPaiPos1, so the oil shows 0.5 + 0.3 + 0.4
            // = 1.2 seconds after the click while the sign settles at zhaoPaiPos2.
            zhaoPai.DORotate(zhaoPaiPos1.eulerAngles, 0.3f, RotateMode.Fast).OnComplete(() => {
                StartCoroutine("TouchOil");
                zhaoPai.DOMove(zhaoPaiPos2.position, 0.2f);
                zhaoPai.DOScale(zhaoPaiPos2.localScale, 0.2f);
                zhaoPai.DORotate(zhaoPaiPos2.eulerAngles, 0.2f, RotateMode.Fast);
            });
        });
    }
}
