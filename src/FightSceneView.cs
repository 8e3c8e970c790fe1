/*
 * Intro panel shown before a stage. It picks a title sprite from the inspector list by the stage
 * number's last digit and a localized tip by its last two digits. It then wires next and previous
 * buttons. Next routes by the last two digits: 0 spawns a Ctrl prefab, 2 pushes the transition
 * view, 5 loads ChangeScene, and any other value loads GameScene. Previous pops the context stack,
 * and exiting destroys the panel's object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using ZendaRa;

/// <summary>
/// 导读界面
/// </summary>
public class FightSceneView : BaseView
{
    private Image titleImg;
    private Button nextBtn;
    private Button previousBtn;
    private Text tipText;
    private bool isTiao;
    private int currStage;

    /// <summary>
    /// Assigned in the inspector; it needs an entry for every last digit in use, up to index 9.
    /// </summary>
    public List<Sprite> tipImgList;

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
        // The panel is destroyed on exit instead of being kept for a later push.
        Destroy(gameObject);
    }

    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
    }

    private void Init()
    {
        nextBtn = transform.Find("TipBtn/NextButton").GetComponent<Button>();
        previousBtn = transform.Find("TipBtn/PreviousButton").GetComponent<Button>();
        tipText = transform.Find("TipBtn/TipText").GetComponent<Text>(); ;
        titleImg = transform.Find("TitleImg").GetComponent<Image>();
        string str = Convert.ToString(GameData.Instance.dataUnion.currentEnterProcess);
        // The last digit indexes the list, so stage 104 shows tipImgList[4].
        titleImg.sprite = tipImgList[int.Parse(str.Substring(str.Length - 1, 1))];
        currStage = GameData.Instance.dataUnion.currentEnterProcess % 100;
        // The tip key is the last two digits plus 95, so stage 104 reads key 99.
        tipText.text = LTLocalization.GetText((currStage + 95) + "");
    }

    private void Register()
    {
        nextBtn.onClick.AddListener(OnClickNextBtn);
        previousBtn.onClick.AddListener(OnClickPreviousBtn);
    }

    private void OnClickNextBtn()
    {
        AudioManager.Instance.PlayTone("click");
        // All three checks use the same last-two-digit value; stage 205 matches the 5 branch and
        // loads ChangeScene.
        if (GameData.Instance.dataUnion.currentEnterProcess % 100 == 0)
        {
            GameObject ctrl = Resources.Load("View/HomeScene/Ctrl") as GameObject;
            GameObject ctrlObj = GameObject.Instantiate(ctrl);
        }
        else if (GameData.Instance.dataUnion.currentEnterProcess % 100 == 2)
        {
            Singleton<ZendaRa.ContextManager>.Instance.Push(new TransitionViewContext());
        }
        else if (GameData.Instance.dataUnion.currentEnterProcess % 100 == 5)
        {
            Singleton<ZendaRa.SMSceneManager>.Instance.LoadScreen("ChangeScene");
        }
        else
        {
            Singleton<ZendaRa.SMSceneManager>.Instance.LoadScreen("GameScene");
        }
    }

    private void OnClickPreviousBtn()
    {
        AudioManager.Instance.PlayTone("click");
        Singleton<ZendaRa.ContextManager>.Instance.Pop();
    }
}
