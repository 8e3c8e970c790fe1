/*
 * Tip popup showing localized text "108" with two buttons. Exit pops the context. The free button
 * plays a reward ad, and the ad's callback posts "WatchVideoEnd", clears the unlock requirement of
 * the profile's saved stage, and pops the tip. The A key posts "WatchVideoEnd" alone, without
 * unlocking or closing. Exiting the context destroys the popup's object.
 */
using UnityEngine;
using ZendaRa;
using UnityEngine.UI;

public class TipView : BaseView
{
    private Button freeBtn;
    private Button exitBtn;
    private Text contentText;
    public override void InitOnce(BaseContext context)
    {
        base.InitOnce(context);
        Init();
        Register();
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

    public override void OnPause(BaseContext context)
    {
        base.OnPause(context);
    }

    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
    }

    private void Init()
    {
        // The child paths are fixed. If Image/FreeBtn, ExitBtn or Image/Text is absent from the
        // prefab, Init throws.
        freeBtn = transform.Find("Image/FreeBtn").GetComponent<Button>();
        exitBtn = transform.Find("ExitBtn").GetComponent<Button>();
        contentText = transform.Find("Image/Text").GetComponent<Text>();
        contentText.text = LTLocalization.GetText("108");
    }

    private void Register()
    {
        freeBtn.onClick.AddListener(GetFree);
        exitBtn.onClick.AddListener(GetExit);
    }

    private void GetFree()
    {
        AudioManager.Instance.PlayTone("click");
        // Only the ad's reward callback unlocks the stage and closes the tip.
        PluginManager.Instance.ShowRewardAds(AdsFinished);
    }

    private void GetExit()
    {
        AudioManager.Instance.PlayTone("click");
        ContextManager.Instance.Pop();
    }

    private void AdsFinished()
    {
        XJEventManager.Instance.PostNotification("WatchVideoEnd", this, null);
        // The key is the stage stored in the profile, not the stage currently entered.
        GameData.Instance.stageDataDictionary[GameData.Instance.profileData.Stage + string.Empty].unlockType = UnlockType.None;
        ContextManager.Instance.Pop();
    }

    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.A))
        {
            XJEventManager.Instance.PostNotification("WatchVideoEnd", this, null);
        }
    }
}
