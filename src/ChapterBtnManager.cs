/*
 * Drives one pooled chapter button. Init stores the chapter number and its lock state. A click on
 * an unlocked chapter records it in GameData as the chapter to enter, then pushes the stage select
 * context.
 */
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;

public class ChapterBtnManager : PoolObject
{
    private bool isUnLock;
    private int currentChapter;
    private Image indexImg;
    private Text brandName;

    public void Init(bool unLock,int chap)
    {
        currentChapter = chap;
        if (unLock)
        {
            isUnLock = true;
        }
        else
        {
            // A locked chapter is only dimmed to dark grey. Its button still takes clicks, and
            // ClickChap just logs for it.
            gameObject.GetComponent<Image>().color = new Color(0.3f, 0.3f, 0.3f, 1);
        }

        GetComponent<Button>().onClick.AddListener(() =>
        {
            ClickChap();
        });
    }

    void ClickChap()
    {
        if (isUnLock)
        {
            AudioManager.Instance.PlayTone("check");
            GameData.Instance.dataUnion.currentEnterChapter = currentChapter;
            Debug.Log("zhangjie" + GameData.Instance.dataUnion.currentEnterChapter);
            ZendaRa.ContextManager.Instance.Push(new StageSelectContext());
        }
        else
        {
            Debug.Log("章节未解锁");
        }
    }
}
