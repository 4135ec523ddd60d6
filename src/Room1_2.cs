/*
 * Drives a room whose outcomes are clips on one Animator: OnClickBlackEraser and OnClickBell play
 * Fail1 and Fail2, and dropping the big rabbit on its target plays Success. Each outcome disables
 * all three buttons. PutBigRabbit accepts the rabbit only while the default clip is current, so no
 * other outcome can start while one plays. ShowFail and ShowWin raise their panels through named
 * one-second timers. Open destroys those timers and resets the animator, the buttons and the box.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BigRabbit : DragItem
{
    public Transform target;
    protected override bool OnTargetAction(Transform targetTrans)
    {
        if (targetTrans.Equals(target))
        {
            if (Room1_2.ins.PutBigRabbit())
            {
                Destroy(gameObject);
                return true;
            }
        }
        return false;
    }
}

public class Room1_2 : BaseRoom
{
    public static Room1_2 ins;
    public BaseRoom nextRoom;
    public Animator m_Animator;
    public Button blackEraser;
    public Button bell;
    public Button door;

    public Sprite bigRabbitSprite;
    public GameObject BigRabbitOri;
    public DragItem bigRabbit;



    public GameObject boxopen;
    public GameObject boxclose;

    /// <summary>
    /// The box is two objects swapped in and out, each swap with its own sound; Open resets the box
    /// to closed without a sound.
    /// </summary>
    public void OpenBox(){
        SoundControl.Instance.PlaySound("2_OpenDoor", 1);
        boxopen.SetActive(true);
        boxclose.SetActive(false);
    }

     public void CloseBox(){
        SoundControl.Instance.PlaySound("2_CloseDoor", 1);
        boxopen.SetActive(false);
        boxclose.SetActive(true);
    }

    public override void Open()
    {
        m_Animator.Play("default");
        base.Open();
        ins = this;
        this.door.interactable = true;
        this.blackEraser.interactable = true;
        this.bell.interactable = true;
        TimerManager.Destroy("Room1_2fail");
        TimerManager.Destroy("Room1_2success");
        this.BigRabbitOri.SetActive(true);

        boxopen.SetActive(false);
        boxclose.SetActive(true);
    }

    public void OnClickBlackEraser()
    {
        this.door.interactable = false;
        this.blackEraser.interactable = false;
        this.bell.interactable = false;
        this.m_Animator.Play("default");
        this.m_Animator.Play("Fail1");
    }
    public void OnClickBell()
    {
        SoundControl.Instance.PlaySound("2_bell", 1);
        this.door.interactable = false;
        this.blackEraser.interactable = false;
        this.bell.interactable = false;
        this.m_Animator.Play("default");
        this.m_Animator.Play("Fail2");
    }

    private void Update() {
    }

    public void ShowFail()
    {
        TimerManager.AddDelayTimer(
             "Room1_2fail",
             1,
             (args) =>
             {
                 // The panel appears only after the one-second wait. Open destroys this timer by
                 // name, so a reopened room does not show a stale panel.
                 UIManager.CreatePanel<FailPanel>(true);
             });
    }
    public void ShowWin()
    {
        TimerManager.AddDelayTimer(
             "Room1_2success",
             1,
             (args) =>
             {
                 UIManager.CreatePanel<SuccessPanel>(true);
             });
    }

    public bool PutBigRabbit()
    {
        // Reads the name of the first clip on layer 0, so the check expects that layer to have a
        // clip playing.
        bool isDefault = m_Animator.GetCurrentAnimatorClipInfo(0)[0].clip.name.Equals("default");
        if(!isDefault)
        {
            return false;
        }
        PlaySuccess();
        return true;
    }

    public void PlaySuccess()
    {
        this.door.interactable = false;
        this.blackEraser.interactable = false;
        this.bell.interactable = false;
        m_Animator.Play("default");
        m_Animator.Play("Success");
    }

    public void GetBigRabbit()
    {
        BigRabbitOri.SetActive(false);
        TipPanel.ins.Show(bigRabbitSprite, () => { DragItemRoot.ins.AddItem(bigRabbit); });
    }
}
