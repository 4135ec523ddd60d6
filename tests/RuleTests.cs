/*
 * These tests check the shared classes directly. Each one first starts from a fresh world through
 * Host.Load or SceneManager.LoadScene. Then it calls room, drag, timer and panel methods itself
 * and drives game time with Time.Frames.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

// The game has static singletons: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The rules of the own classes that the rooms rest on.
public class RuleTests
{
    [Fact]
    public void SetIndexShowsOneOrNone()
    {
        var room = Host.Load(typeof(Room1_13));
        var objs = new[] { new GameObject("a"), new GameObject("b"), new GameObject("c") };
        room.SetIndex(objs, 1);
        Assert.Equal(new[] { false, true, false }, objs.Select(o => o.activeSelf));
        // An index of -1 matches no element, so every object ends up hidden.
        room.SetIndex(objs, -1);
        Assert.All(objs, o => Assert.False(o.activeSelf));
    }

    [Fact]
    public void ARefusedDropGoesBackAndAnAcceptedOneIsGone()
    {
        // Open sets the room up, so the Cake and Fork objects exist to be found.
        Host.Load(typeof(Room1_8)).Open();
        var target = new GameObject("table");
        target.transform.position = new Vector3(3, 4, 0);
        var cake = Object.FindObjectOfType<Cake>();
        var fork = Object.FindObjectOfType<Fork>();
        Drop(cake, target);
        // The refused cake goes back to its start at x 0. The Unity-style null comparison on the
        // next line shows it still exists, while the fork is destroyed.
        Assert.Equal(0, cake.transform.position.x);
        Assert.False(cake == null);
        Drop(fork, target);
        Assert.True(fork == null);
    }

    static void Drop(DragItem item, GameObject target)
    {
        // The drag begins at the item's own place and moves it onto the target at x 3. The drop is
        // then made with the pointer over the target.
        item.OnBeginDrag(new PointerEventData { position = item.transform.position });
        item.OnDrag(new PointerEventData { position = target.transform.position });
        Assert.Equal(3, item.transform.position.x);
        item.OnEndDrag(new PointerEventData { position = target.transform.position, pointerEnter = target });
    }

    [Fact]
    public void ATimerFiresOnceAfterItsDelayIsReplacedByItsNameAndCancelled()
    {
        SceneManager.LoadScene("timers");
        var fired = new List<string>();
        TimerManager.AddDelayTimer("a", 1, args => fired.Add("first"));
        Time.Frames(0.5f);
        // At 0.5 s "a" is replaced, so it becomes due at 1.5 s. After the following waits, at 1.4
        // s nothing has fired, at 1.5 s only "second" has, and two more seconds add nothing.
        TimerManager.AddDelayTimer("a", 1, args => fired.Add("second"));
        TimerManager.AddDelayTimer("b", 0.2f, args => fired.Add("cancelled"));
        TimerManager.Destroy("b");
        Time.Frames(0.9f);
        Assert.Empty(fired);
        Time.Frames(0.1f);
        Assert.Equal(new[] { "second" }, fired);
        Time.Frames(2);
        Assert.Equal(new[] { "second" }, fired);
    }

    [Fact]
    public void CreatePanelSingleReturnsTheOpenPanel()
    {
        SceneManager.LoadScene("panels");
        var first = UIManager.CreatePanel<SuccessPanel>(true);
        // With single true, the panel already open is returned; with false, a new one is made.
        Assert.Same(first, UIManager.CreatePanel<SuccessPanel>(true));
        Assert.NotSame(first, UIManager.CreatePanel<SuccessPanel>(false));
    }

    [Fact]
    public void TheTipPanelsCloseAddsTheItemOnce()
    {
        var room = (Room1_10)Host.Load(typeof(Room1_10));
        room.Open();
        room.GetYJS();
        Assert.True(TipPanel.ins.gameObject.activeSelf);
        TipPanel.ins.OnCloseClick();
        // A second close adds no second umbrella.
        TipPanel.ins.OnCloseClick();
        Assert.False(TipPanel.ins.gameObject.activeSelf);
        Assert.Single(Object.FindObjectsOfType<YJS>());
    }
}
