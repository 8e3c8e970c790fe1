/*
 * Ending panel. On first init it plays the finish tone, shows localized text keyed from the stage
 * number and wires the end button. The button stops music and advances saved progress when the
 * finished stage is the furthest one reached. It then loads HomeScene. Destroying the panel
 * requests an interstitial ad for the GameMiddle position.
 */
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;
public class EndView : BaseView
{
    private Button endBtn;
    private Text contentText;

    public override void InitOnce(BaseContext context)
    {
        AudioManager.Instance.PlayTone("finish");
        base.InitOnce(context);
        contentText = transform.Find("ContentText").GetComponent<Text>();
        endBtn = transform.Find("EndBtn").GetComponent<Button>();
        endBtn.onClick.AddListener(OnEndClick);
        // The key is the stage's last two digits plus 102, so stage 104 reads text key 106.
        contentText.text = LTLocalization.GetText((GameData.Instance.dataUnion.currentEnterProcess % 100 + 102) + "");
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

    private void OnDestroy()
    {
        PluginManager.Instance.RequestInterstitial(AdsPosition.GameMiddle);
    }

    private void OnEndClick()
    {
        AudioManager.Instance.StopMusic();
        AudioManager.Instance.PlayTone("click");
        // Progress moves only when replaying the furthest stage; currentProcess is one-based, so
        // after it becomes 3 the saved stage is stageDataList[2].id, and saved stage "305" is
        // never advanced.
        if (GameData.Instance.dataUnion.currentEnterProcess == int.Parse(GameData.Instance.profileData.Stage))  //玩的进度和玩到哪里一致时，让下一个解锁
        {
            Debug.Log("sf");
            if (GameData.Instance.profileData.Stage != "305")
            {
                GameData.Instance.dataUnion.currentProcess++;
                GameData.Instance.profileData.Stage = GameData.Instance.stageDataList[GameData.Instance.dataUnion.currentProcess - 1].id;

                Debug.Log("解锁下一关" + GameData.Instance.profileData.Stage);
            }
        }

        
        Singleton<ZendaRa.SMSceneManager>.Instance.LoadScreen("HomeScene");
    }
}
