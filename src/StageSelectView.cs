/*
 * Shows the five stages of the entered chapter and lets the player enter the open ones. Stage
 * numbers are the chapter times 100 plus the slot. A slot is open when its number is at most
 * profileData.Stage. Refresh runs on each enter and after a video ends, and a click either pushes
 * a tip or records the stage and pushes the fight view.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;

/// <summary>
/// Stage list of the entered chapter: a stage is open when its number is at most the furthest
/// stage's; locked ones are dimmed and ignore clicks.
/// </summary>
public class StageSelectView : BaseView
{
    public override void InitOnce(BaseContext context)
    {
        base.InitOnce(context);
        for (int i = 1; i <= 5; i++)
        {
            // The copy gives each listener its own slot. Capturing i would leave every button with
            // the loop's final value, 6.
            int index = i;
            transform.Find("Stage" + i).GetComponent<Button>().onClick.AddListener(() => OnClickStage(index));
        }
        transform.Find("BackBtn").GetComponent<Button>().onClick.AddListener(OnClickBack);
        // The listener is removed in OnDestroy.
        XJEventManager.Instance.AddListener("WatchVideoEnd", OnWatchVideoEnd);
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        Refresh();
    }

    private void OnDestroy()
    {
        XJEventManager.Instance.RemoveListener("WatchVideoEnd", OnWatchVideoEnd);
    }

    private int StageOf(int index)
    {
        // Chapter 2, slot 3 gives stage 203.
        return GameData.Instance.dataUnion.currentEnterChapter * 100 + index;
    }

    private bool IsOpen(int index)
    {
        // With the furthest stage at "105", stage 106 is locked, and so is every stage in chapter
        // 2.
        return StageOf(index) <= int.Parse(GameData.Instance.profileData.Stage);
    }

    private void Refresh()
    {
        for (int i = 1; i <= 5; i++)
        {
            transform.Find("Stage" + i).GetComponent<Image>().color = IsOpen(i) ? Color.white : new Color(0.3f, 0.3f, 0.3f, 1);
        }
    }

    private void OnWatchVideoEnd(object sender, EventArgs args)
    {
        Refresh();
    }

    private void OnClickStage(int index)
    {
        // Locked stages return before the click sound, so a click on one does nothing at all.
        if (!IsOpen(index))
        {
            return;
        }
        AudioManager.Instance.PlayTone("click");
        // The table key is the stage number as a string, for example "203".
        if (GameData.Instance.stageDataDictionary[StageOf(index) + string.Empty].unlockType == UnlockType.WatchVideo)
        {
            ContextManager.Instance.Push(new TipViewContext());
        }
        else
        {
            // Recorded before the push, so the fight view can read which stage it is.
            GameData.Instance.dataUnion.currentEnterProcess = StageOf(index);
            ContextManager.Instance.Push(new FightSceneViewContext());
        }
    }

    private void OnClickBack()
    {
        AudioManager.Instance.PlayTone("click");
        ContextManager.Instance.Pop();
    }
}
