/*
 * The game scene's view in the context stack. InitOnce wires the end button. While the view is
 * enabled, it listens for "EndGame", which the A key also posts. On that event it may advance the
 * saved stage, and two seconds later it pushes the end view context. The end button instead stops
 * the music, posts "CallBack" and loads the home scene. Exiting the context destroys the view's
 * object.
 */
using UnityEngine;
using ZendaRa;
using System;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class GameSceneView : BaseView
{
    private bool isLock;
    public GameObject endBtn;

    public override void InitOnce(BaseContext context)
    {
        base.InitOnce(context);
        Init();
        Register();
    }

    public override void OnPause(BaseContext context)
    {
        base.OnPause(context);
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        Destroy(gameObject);
    }

    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
    }

    private void Init()
    {
        isLock = true;
    }

    private void Register()
    {
        endBtn.GetComponent<Button>().onClick.AddListener(OnClickEnd);
    }

    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.A))
        {
            XJEventManager.Instance.PostNotification("EndGame", this, null);
        }
    }

    private void OnEnable()
    {
        XJEventManager.Instance.AddListener("EndGame", OnEnd);
    }

    private void OnDisable()
    {
        XJEventManager.Instance.RemoveListener("EndGame", OnEnd);
        // Disabling the view stops the music as well as unsubscribing from the event.
        AudioManager.Instance.StopMusic();
    }

    private void OnEnd(object sender, EventArgs args)
    {
        
        // A stage ends once: later "EndGame" posts push no second end view.
        XJEventManager.Instance.RemoveListener("EndGame", OnEnd);
        // Progress advances only when the stage just played equals the saved profile stage and
        // that stage is not "305". Replaying an earlier stage leaves the save as it is.
        if(GameData.Instance.dataUnion.currentEnterProcess == int.Parse(GameData.Instance.profileData.Stage) && GameData.Instance.profileData.Stage != "305")
        {
            GameData.Instance.dataUnion.currentProcess += 1;
            // The list is read after the increment at index currentProcess - 1. For example,
            // currentProcess 3 becomes 4, and the id at index 3 becomes the saved stage.
            GameData.Instance.profileData.Stage = GameData.Instance.stageDataList[GameData.Instance.dataUnion.currentProcess - 1].id;
            Debug.Log("解锁下一关" + GameData.Instance.profileData.Stage);
        }
        // The coroutine is started by name, so the method must stay named Wait.
        StartCoroutine("Wait");
    }

    private void AdsFinished()
    {
        isLock = false;
    }

    private void OnClickEnd()
    {
        AudioManager.Instance.StopMusic();
        AudioManager.Instance.PlayTone("click");
        XJEventManager.Instance.PostNotification("CallBack", this, null);
        ZendaRa.SMSceneManager.Instance.LoadScreen("HomeScene");
    }

    private IEnumerator Wait()
    {
        yield return new WaitForSeconds(2);
        ContextManager.Instance.Push(new EndViewContext());
    }
}
