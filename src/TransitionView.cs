/*
 * Transition screen. Tapping the lamp disables its button and tweens the lamp to a fixed world
 * position over one second. Then, 1.5 seconds after the tap, it loads the game scene.
 */
using ZendaRa;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class TransitionView : BaseView
{
    private Image transitionBgImg;
    private GameObject LampImg;
    private Button LampBtn;

    public override void InitOnce(BaseContext context)
    {
        base.InitOnce(context);
        LampImg = transform.Find("LampImg").gameObject;
        LampBtn = transform.Find("LampImg/LampBtn").GetComponent<Button>();
        transitionBgImg = transform.Find("TransitionBgImg").GetComponent<Image>();
        LampBtn.onClick.AddListener(OnLampBtn);
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
    }

    public override void OnPause(BaseContext context)
    {
        base.OnPause(context);
    }

    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
    }

    private void OnLampBtn()
    {
        // Disabling the button prevents a second tap from starting another scene load.
        LampBtn.enabled = false;
        LampImg.transform.DOMove(new Vector3(2, 1, 90), 1);

        // The coroutine is started by name, so EnterGoal must keep its name. Its 1.5-second wait
        // outlasts the one-second tween.
        StartCoroutine("EnterGoal");
    }

    IEnumerator EnterGoal()
    {
        yield return new WaitForSeconds(1.5f);
        ZendaRa.SMSceneManager.Instance.LoadScreen("GameScene");
    }


}
