using UnityEngine;
using ZendaRa;

/// <summary>
/// Home view: one pooled chapter button per chapter; a chapter is open when the furthest stage's
/// chapter is at least its number.
/// </summary>
public class HomeSceneView : BaseView
{
    public override void InitOnce(BaseContext context)
    {
        base.InitOnce(context);
        int openChapter = int.Parse(GameData.Instance.profileData.Stage) / 100;
        for (int chapter = 1; chapter <= 3; chapter++)
        {
            GameObject btn = ResourceManager.Instance.GetObjectFromPool("View/HomeScene/ChapterBtn", true, 1, typeof(ChapterBtnManager), false);
            btn.name = "Chapter" + chapter;
            btn.transform.SetParent(transform);
            btn.transform.localPosition = new Vector3((chapter - 2) * 500, 0, 0);
            btn.GetComponent<ChapterBtnManager>().Init(chapter <= openChapter, chapter);
        }
    }
}
