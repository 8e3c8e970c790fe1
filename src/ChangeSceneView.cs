/*
 * Drives the dress-up panel. InitOnce finds child transforms and buttons by name, then wires the
 * finish, adult-clothes and child-clothes handlers. Each clothes tab clears both button
 * containers. It then builds one button per item, using the count in the current stage's data.
 * Each button gets a sprite and a parent, and its manager component receives its index through
 * Init. The finish handler pushes the end view onto the context stack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;

public class ChangeSceneView : BaseView
{
    private Transform parentPos;
    private Transform aduParentPos;
    private Button adultChangeBtn;
    private Button childChangeBtn;
    private Button finishBtn;
    private Button bigClothesBtn;
    private Button smallClothesBtn;

    /// <summary>
    /// Filled by BigAdd and SmallAdd half a second after each button is built.
    /// </summary>
    private List<Button> bigChangeBtnList = new List<Button>();
    private List<Button> smallChangeBtnList = new List<Button>();

    /// <summary>
    /// Init must run before Register, because Register adds listeners to the buttons Init looks up.
    /// </summary>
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
        // Container for child-clothing buttons, while AduParentPos holds adult ones; either tab
        // clears both.
        parentPos = transform.Find("ParentPos");
        aduParentPos = transform.Find("AduParentPos");
        finishBtn = transform.Find("FinishBtn").GetComponent<Button>();
        bigClothesBtn = transform.Find("BigClothesBtn").GetComponent<Button>();
        smallClothesBtn = transform.Find("SmallClothesBtn").GetComponent<Button>();
    }

    private void Register()
    {
        finishBtn.onClick.AddListener(OnClickClothesFinish);
        bigClothesBtn.onClick.AddListener(OnClickBigClothesBtn);
        smallClothesBtn.onClick.AddListener(OnClickSmallClothesBtn);
    }

    /// <summary>
    /// Adds the button held in adultChangeBtn when the 0.5 second wait ends, not the one current
    /// when the coroutine started.
    /// </summary>
    IEnumerator BigAdd()
    {

        yield return new WaitForSeconds(0.5f);
        bigChangeBtnList.Add(adultChangeBtn);
    }
    IEnumerator SmallAdd()
    {
        yield return new WaitForSeconds(0.5f);
        smallChangeBtnList.Add(childChangeBtn);

    }

    /// <summary>
    /// 换装完成的逻辑
    /// </summary>
    private void OnClickClothesFinish()
    {
        ZendaRa.Singleton<ZendaRa.ContextManager>.Instance.Push(new EndViewContext());
    }

    /// <summary>
    /// Plays the click tone, empties both containers and rebuilds the adult-clothing buttons for
    /// the current stage.
    /// </summary>
    private void OnClickBigClothesBtn()
    {
        ZendaRa.AudioManager.Instance.PlayTone("click");
        //将子节点销毁，重新生成，让小孩变为可触摸
        if (parentPos.childCount > 0)
        {
            // Destroy is deferred to the end of the frame, so childCount stays fixed during the
            // loop and every child is visited.
            for (int i = 0; i < parentPos.childCount; i++)
            {
                Destroy(parentPos.GetChild(i).gameObject);
            }

        }
        if (aduParentPos.childCount > 0)
        {

            for (int i = 0; i < aduParentPos.childCount; i++)
            {
                Destroy(aduParentPos.GetChild(i).gameObject);
            }

        }


        GameObject bigChangeButton = Resources.Load("View/GameScene/BigChangeButton") as GameObject;
        // The count is stored as a string in the stage entry keyed by the stage number as text,
        // e.g. "104", and is parsed again on each loop test.
        for (int i = 0; i < int.Parse(GameData.Instance.stageDataDictionary[GameData.Instance.dataUnion.currentEnterProcess + ""].adultClothCount); i++)
        {
            adultChangeBtn = GameObject.Instantiate(bigChangeButton).GetComponent<Button>();
            adultChangeBtn.gameObject.name = "BigChange" + i;
            // Sprite numbering starts at 6, so item 0 loads 6_1_lianyiqun6.
            adultChangeBtn.GetComponent<Image>().sprite = Resources.Load("Texture/AdultClothes/6_1_lianyiqun" + (i + 6), typeof(Sprite)) as Sprite;
            adultChangeBtn.GetComponent<Image>().SetNativeSize();

            // SetParent keeps world scale by default, so localScale is reset to one afterwards to
            // take on the container's scale.
            adultChangeBtn.transform.SetParent(aduParentPos);
            adultChangeBtn.transform.localScale = Vector3.one;
            StartCoroutine("BigAdd");
            // The loop index becomes BigButtonManager's buttonIndex, which selects both its
            // texture name and its list entry.
            adultChangeBtn.GetComponent<BigButtonManager>().Init(i);
        }
    }

    /// <summary>
    /// Same flow as the adult tab but without the click tone, using the stage's child count and
    /// filling parentPos.
    /// </summary>
    private void OnClickSmallClothesBtn()
    {
        if (parentPos.childCount > 0)
        {
            for (int i = 0; i < parentPos.childCount; i++)
            {
                Destroy(parentPos.GetChild(i).gameObject);
            }

        }
        if (aduParentPos.childCount > 0)
        {

            for (int i = 0; i < aduParentPos.childCount; i++)
            {
                Destroy(aduParentPos.GetChild(i).gameObject);
            }

        }
        GameObject smallChangeBtn = Resources.Load("View/GameScene/SmallChangeButton") as GameObject;
        for (int i = 0; i < int.Parse(GameData.Instance.stageDataDictionary[GameData.Instance.dataUnion.currentEnterProcess + ""].childClothCount); i++)
        {
            childChangeBtn = GameObject.Instantiate(smallChangeBtn).GetComponent<Button>();

            //小孩衣服
            childChangeBtn.gameObject.name = "SmallChange" + i;
            // Child sprites are numbered from 1 with an _ck suffix, so item 0 loads
            // xiaohaiyifu1_ck.
            childChangeBtn.GetComponent<Image>().sprite = Resources.Load("Texture/ChildClothes/xiaohaiyifu" + (i + 1) + "_ck", typeof(Sprite)) as Sprite;
            childChangeBtn.GetComponent<Image>().SetNativeSize();

            childChangeBtn.transform.SetParent(parentPos);
            childChangeBtn.transform.localScale = Vector3.one;
            StartCoroutine("SmallAdd");
            childChangeBtn.GetComponent<SmallButtonManager>().Init(i);

        }
    }
    //FInish按钮功能
    void OnClickFiniButton()
    {
        AudioManager.Instance.PlayTone("click");
        if (GameData.Instance.dataUnion.currentEnterProcess == int.Parse(GameData.Instance.profileData.Stage))  //玩的进度和玩到哪里一致时，让下一个解锁
        {
            Debug.Log("sf");
            if (GameData.Instance.profileData.Stage != "305")
            {
                GameData.Instance.dataUnion.currentProcess++;
                // currentProcess is one-based against stageDataList; after it is incremented to 3,
                // the saved stage becomes the id at index 2.
                GameData.Instance.profileData.Stage = GameData.Instance.stageDataList[GameData.Instance.dataUnion.currentProcess - 1].id;
                // Listeners hear of the unlock before the delayed scene load.
                Singleton<XJEventManager>.Instance.PostNotification("UnLockChap", this, null);
                Debug.Log("解锁下一关" + GameData.Instance.profileData.Stage);
            }

        }

        StartCoroutine("Wait");
    }
    /// <summary>
    /// Started by name, this waits two seconds and then loads HomeScene.
    /// </summary>
    IEnumerator Wait()
    {
        yield return new WaitForSeconds(2);
        Singleton<SMSceneManager>.Instance.LoadScreen("HomeScene");
    }
}
