/*
 * Runs a side-scrolling puzzle room where the child jumps along a fixed path. Open resets every
 * object, tween and flag, and caches the path. The outcome depends on what happened before the
 * jump. The banana moves the monkey, which swaps in the Teng objects, and only after the bird has
 * flown off. Teng pieces collected from the scene merge into one item, and using that item wins.
 * The snake or a plain jump fails. The rope states chain FrameMovie callbacks that end in failure.
 * The shared canInput flag blocks overlapping actions. Scrolling clears it briefly, and the ending
 * actions leave it cleared.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Room1_6 : BaseRoom
{
    public Scrollbar scrollbar;
    public GameObject leftBtn;
    public GameObject rightBtn;
    public static Room1_6 ins;
    /// <summary>
    /// Gates player actions. The scroll tweens clear it and restore it when they finish, and
    /// UseTeng, UseSnake and PlayerJump clear it without restoring it.
    /// </summary>
    public bool canInput = false;
    public GameObject[] DefaultTeng;
    public GameObject[] Teng;
    public GameObject banna;
    public Transform[] monkeyPoints;
    public GameObject[] birds;
    public GameObject[] monkeys;
    public GameObject[] child;
    public GameObject[] roaps;
    public GameObject MonkeyRoot;
    public Transform birdRoot;
    public Transform birdStart;
    public Transform birdEnd;
    public Transform childRoot;
    public Transform[] jumpPath;
    /// <summary>
    /// World positions copied from jumpPath on each Open, because DOPath takes a Vector3 array.
    /// </summary>
    public Vector3[] _jumpPath;
    public bool wearRope;
    public bool clickRope;
    public GameObject roapClick;
    public GameObject defaultZhuangzi;
    public Sprite spriteTeng;
    public DragItem dragItemTeng;
    [HideInInspector]
    public List<GameObject> dragItems;
    public Sprite spriteTengTwo;
    public DragItem dragItemTengTwo;
    public AnimationCurve jumpCurvy2;
    public Transform UpPosition;
    public Sprite spriteBanna;
    public DragItem dragItemBanna;
    public GameObject snake;
    public Sprite spriteSnake;
    public DragItem dragItemSnake;
    public GameObject banna2;
    public GameObject banna3;
    /// <summary>
    /// Kept so that Open can kill a monkey run that is still in progress.
    /// </summary>
    Sequence sequence;
    Sequence jump;
    public AnimationCurve Jumpcurve;
    public FrameMovie roap1;
    public FrameMovie roap2;
    public FrameMovie roapDuan;


    public override void Open()
    {
        // Tweens are killed before positions are reset, so an unfinished tween cannot move an
        // object away from its reset position.
        ins = this;
        if (sequence != null)
        {
            sequence.Kill();
        }
        MonkeyRoot.transform.DOKill();
        birdRoot.DOKill();
        childRoot.DOKill();
        if (jump != null)
        {
            jump.Kill();
        }
        base.Open();
        canInput = true;
        scrollbar.value = 0;
        snake.gameObject.SetActive(true);
        wearRope = false;
        clickRope = false;
        leftBtn.gameObject.SetActive(false);
        rightBtn.gameObject.SetActive(true);
        dragItems = new List<GameObject>();
        banna.gameObject.SetActive(true);

        SetIndex(birds, 0);
        SetIndex(monkeys, 0);
        SetIndex(child, 0);

        // The monkey stays hidden at its first point until UseBanna shows it and runs it along
        // monkeyPoints.
        MonkeyRoot.gameObject.SetActive(false);
        MonkeyRoot.transform.position = monkeyPoints[0].transform.position;

        birdRoot.position = birdStart.position;
        birdRoot.GetComponent<Button>().interactable = true;
        birdRoot.gameObject.SetActive(true);

        banna2.gameObject.SetActive(false);
        banna3.gameObject.SetActive(false);
        // Together with the loop below, this restores the Teng and DefaultTeng objects that
        // UseBanna swaps.
        SetIndex(Teng, -1);
        for (int i = 0; i < DefaultTeng.Length; i++)
        {
            DefaultTeng[i].SetActive(true);
        }

        // The path is rebuilt on every Open, so moved jumpPath transforms are picked up, and the
        // child starts at its first point.
        _jumpPath = new Vector3[jumpPath.Length];
        for (int i = 0; i < jumpPath.Length; i++)
        {
            _jumpPath[i] = jumpPath[i].position;
        }
        childRoot.transform.position = jumpPath[0].position;
        SetIndex(roaps, 0);
        roapClick.gameObject.SetActive(false);
        defaultZhuangzi.gameObject.SetActive(true);
    }

    public void LeftBtnClick()
    {
        if (!canInput)
        {
            return;
        }
        canInput = false;
        leftBtn.gameObject.SetActive(false);
        // The tween always starts from 1, whatever the scrollbar shows, and eases to 0 over 0.5 s.
        // Input stays off until it finishes and the right button reappears, so only one scroll
        // button is visible at a time.
        float temp = 1;
        DOTween.To(() => temp, (x) => { temp = x; }, 0, 0.5f).SetEase(Ease.InOutQuad).OnUpdate(() =>
        {
            scrollbar.value = temp;
        }).OnComplete(() =>
        {
            rightBtn.gameObject.SetActive(true);
            canInput = true;
        });
    }

    public void RightBtnClick()
    {
        if (!canInput)
        {
            return;
        }
        canInput = false;
        rightBtn.gameObject.SetActive(false);
        // Mirror of LeftBtnClick: the tween runs from 0 to 1, and the left button appears when it
        // completes.
        float temp = 0;
        DOTween.To(() => temp, (x) => { temp = x; }, 1, 0.5f).SetEase(Ease.InOutQuad).OnUpdate(() =>
        {
            scrollbar.value = temp;
        }).OnComplete(() =>
        {
            leftBtn.gameObject.SetActive(true);
            canInput = true;
        });
    }

    public void ClickShake(Transform shakeRoot)
    {
        // The shake runs for 0.5 s with strength 20, vibrato 30 and randomness 90. The stored
        // position is put back afterwards, so the shake leaves no net offset.
        Vector3 temp = shakeRoot.position;
        shakeRoot.DOShakePosition(0.5f, 20, 30, 90).OnComplete(() =>
        {
            shakeRoot.transform.position = temp;
        });
    }

    public void GetTeng(GameObject _teng)
    {
        _teng.gameObject.SetActive(false);
        // The item is added only in the tip callback, so the count rises as each tip closes. With
        // two pieces already held, a third pickup triggers the merge instead of a third piece.
        if (dragItems.Count == 2)
        {
            GetTengTwo();
        }
        else
        {
            TipPanel.ins.Show(spriteTeng, () =>
            {
                dragItems.Add(DragItemRoot.ins.AddItem(dragItemTeng));
            });
        }
    }

    public void GetTengTwo()
    {
        // Pieces are null-checked because a held item may already have been destroyed. Clearing
        // the list resets the merge count.
        foreach (var item in dragItems)
        {
            if (item != null)
            {
                Destroy(item);
            }
        }
        dragItems.Clear();
        TipPanel.ins.Show(spriteTengTwo, () =>
        {
            DragItemRoot.ins.AddItem(dragItemTengTwo);
        });
    }

    /// <summary>
    /// The winning action. Input is locked and not restored, the child follows the path with
    /// jumpCurvy2 easing, and the round ends with ShowWin.
    /// </summary>
    public bool UseTeng()
    {
        if (!canInput)
        {
            return false;
        }
        canInput = false;
        defaultZhuangzi.gameObject.SetActive(false);
        SetIndex(child, 2);
        SetIndex(roaps, 7);
        childRoot.DOPath(_jumpPath, 1.4f, PathType.Linear, PathMode.Full3D, 10).OnComplete(() =>
        {
            SetIndex(child, 3);
            // After landing, the child bobs toward UpPosition and back without end, using 1 s yoyo
            // loops, while the win is shown.
            childRoot.DOMove(UpPosition.position, 1).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutQuad);
            ShowWin();
        }).SetEase(jumpCurvy2);
        return true;
    }

    /// <summary>
    /// A losing action. It shows rope frame 1 if the rope was clicked and frame 0 if not, then runs
    /// the same jump with Jumpcurve and ends in ShowFail.
    /// </summary>
    public bool UseSnake()
    {
        if (!canInput)
        {
            return false;
        }

        canInput = false;
        if (clickRope)
        {
            SetIndex(roaps, 1);
        }
        else
        {
            SetIndex(roaps, 0);
        }
        SetIndex(child, 1);
        childRoot.DOPath(_jumpPath, 1.4f, PathType.Linear, PathMode.Full3D, 10).OnComplete(() =>
        {
            ShowFail();
        }).SetEase(Jumpcurve);
        return true;
    }

    public void ClickBox()
    {
        banna.gameObject.SetActive(false);
        TipPanel.ins.Show(spriteBanna, () =>
        {
            DragItemRoot.ins.AddItem(dragItemBanna);
        });
    }

    public void GetSnake()
    {
        snake.gameObject.SetActive(false);
        TipPanel.ins.Show(spriteSnake, () =>
        {
            DragItemRoot.ins.AddItem(dragItemSnake);
        });
    }

    /// <summary>
    /// Refused while input is locked or while the bird is still active. The bird is deactivated
    /// only when ClickBird's flight completes.
    /// </summary>
    public bool UseBanna()
    {
        if (!canInput)
        {
            return false;
        }
        if (birdRoot.gameObject.activeSelf)
        {
            return false;
        }
        banna2.gameObject.SetActive(true);
        MonkeyRoot.gameObject.SetActive(true);
        // Four 0.5 s legs through monkeyPoints 1 to 4, about 2 s in all. The first three legs each
        // swap DefaultTeng[i] for Teng[i] and alternate the monkey frame 1, 0, 1. This needs at
        // least five monkey points and three Teng entries.
        sequence = DOTween.Sequence();
        sequence.Append(MonkeyRoot.transform.DOMove(monkeyPoints[1].position, 0.5f).OnComplete(() =>
        {
            banna2.SetActive(false);
            banna3.SetActive(true);
            DefaultTeng[0].SetActive(false);
            Teng[0].SetActive(true);
            SetIndex(monkeys, 1);
        }));
        sequence.Append(MonkeyRoot.transform.DOMove(monkeyPoints[2].position, 0.5f).OnComplete(() =>
        {
            DefaultTeng[1].SetActive(false);
            Teng[1].SetActive(true);
            SetIndex(monkeys, 0);
        }));
        sequence.Append(MonkeyRoot.transform.DOMove(monkeyPoints[3].position, 0.5f).OnComplete(() =>
        {
            DefaultTeng[2].SetActive(false);
            Teng[2].SetActive(true);
            SetIndex(monkeys, 1);
        }));
        // The last leg only carries the monkey to its final point. Input is never locked here, so
        // other actions stay available during the run.
        sequence.Append(MonkeyRoot.transform.DOMove(monkeyPoints[4].position, 0.5f).OnComplete(() =>
        {
        }));
        sequence.Play();
        return true;
    }

    public void ClickBird()
    {
        // The button is disabled at once, so repeated clicks cannot restart the flight. The bird
        // is deactivated after its 1 s move to birdEnd.
        birdRoot.GetComponent<Button>().interactable = false;
        SetIndex(birds, 1);

        birdRoot.DOMove(birdEnd.position, 1).OnComplete(() =>
        {
            birdRoot.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Every branch locks input and ends in ShowFail. Without the rope, the path tween's completion
    /// fails the round. With the rope, failure comes from the chained FrameMovie actions, and the
    /// path tween's completion is empty.
    /// </summary>
    public void PlayerJump()
    {
        if (!canInput)
        {
            return;
        }
        canInput = false;
        if (!wearRope)
        {
            SetIndex(child, 2);
            childRoot.DOPath(_jumpPath, 1.4f, PathType.Linear, PathMode.Full3D, 10).OnComplete(() =>
            {
                ShowFail();
            }).SetEase(Jumpcurve);
        }
        else if (wearRope && !clickRope)
        {
            // Worn but not clicked: frame 4, then roap1's action shows frame 6 and arms roap2 to
            // fail the round.
            SetIndex(child, 2);
            SetIndex(roaps, 4);
            roap1.action = () =>
            {
                SetIndex(roaps, 6);
                roap2.action = () =>
                {
                    ShowFail();
                };
            };

            childRoot.DOPath(_jumpPath, 1.4f, PathType.Linear, PathMode.Full3D, 10).OnComplete(() =>
            {
            }).SetEase(Jumpcurve);
        }
        else if (wearRope && clickRope)
        {
            // Worn and clicked: an extra roapDuan stage with frame 5 sits between roap1 and the
            // frame 6 and roap2 stage.
            SetIndex(child, 2);
            SetIndex(roaps, 4);
            roap1.action = () =>
            {
                SetIndex(roaps, 5);
                roapDuan.action = () =>
                {
                    SetIndex(roaps, 6);
                    roap2.action = () =>
                    {
                        ShowFail();
                    };
                };
            };

            childRoot.DOPath(_jumpPath, 1.4f, PathType.Linear, PathMode.Full3D, 10).OnComplete(() =>
            {
            }).SetEase(Jumpcurve);
        }


    }

    /// <summary>
    /// The rope frame encodes both flags: 0 for neither, 1 for clicked only, 2 for worn only and 3
    /// for both. So clicking and wearing reach frame 3 in either order.
    /// </summary>
    public void ClickRoap()
    {
        if (!canInput)
        {
            return;
        }
        clickRope = true;
        roapClick.gameObject.SetActive(true);
        if (wearRope)
        {
            SetIndex(roaps, 3);
        }
        else
        {
            SetIndex(roaps, 1);
        }
    }

    /// <summary>
    /// Counterpart of ClickRoap. Wearing moves frame 0 to 2, or frame 1 to 3 if the rope was
    /// already clicked.
    /// </summary>
    public void WearRoap()
    {
        if (!canInput)
        {
            return;
        }
        wearRope = true;
        if (clickRope)
        {
            SetIndex(roaps, 3);
        }
        else
        {
            SetIndex(roaps, 2);
        }
    }
}
