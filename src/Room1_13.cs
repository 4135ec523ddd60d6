/*
 * Slides between the two ends of a scrollbar-driven view by tweening its value between 0 and 1,
 * showing only the button that leads to the other end.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Room1_13 : BaseRoom
{
    public Scrollbar scrollbar;
    public GameObject leftBtn, rightBtn;
    // 0 1

    public static Room1_13 ins;
    public bool canInput;
    public override void Open()
    {
        ins = this;
        canInput = true;
        scrollbar.value = 0;
        leftBtn.gameObject.SetActive(false);
        rightBtn.gameObject.SetActive(true);
    }

    public void LeftBtnClick()
    {
        if (!canInput)
        {
            return;
        }
        // Hiding the clicked button and clearing canInput block clicks during the 0.5 second
        // tween. The value starts from 1 here and from 0 in RightBtnClick, not from the
        // scrollbar's current value.
        canInput = false;
        leftBtn.gameObject.SetActive(false);
        var temp = 1f;
        DOTween.To(() => temp, x => temp = x, 0, 0.5f).SetEase(Ease.InOutQuad).OnUpdate(() => {
            scrollbar.value = temp;
        }).OnComplete(() => {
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
        var temp = 0f;
        DOTween.To(() => temp, x => temp = x, 1, 0.5f).SetEase(Ease.InOutQuad).OnUpdate(() => {
            scrollbar.value = temp;
        }).OnComplete(() => {
            leftBtn.gameObject.SetActive(true);
            canInput = true;
        });
    }
}
