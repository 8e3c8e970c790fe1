/*
 * Backs one adult-clothing button. Init records the button's index, loads one clothing texture by
 * that index and stores it five times, hooks the button's click, and looks up the skeleton on the
 * scene object named "huanzhuang". On click, the texture at the button's index goes to SkinChanger
 * for the skeleton's "shenti" slot, so Init must run before any click.
 */
using UnityEngine;
using Spine;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine.UI;
using ZendaRa;

public class BigButtonManager : PoolObject
{

    int buttonIndex;
    SkeletonAnimation anim;
    Texture2D pre;

    /// <summary>
    /// Filled in Init with five references to one texture; ClickBigChange reads it by buttonIndex,
    /// so only indexes 0 to 4 have an entry.
    /// </summary>
    List<Texture2D> clothesTextureList1 = new List<Texture2D>();
    List<Attachment> attList = new List<Attachment>();

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="number">衣服序号</param>
    public void Init(int number)
    {
        buttonIndex = number;
        // Resource names are one-based, so index 0 loads fuzhuang1.
        pre = Resources.Load("Prefab/TestChangeClothes/fuzhuang" + (buttonIndex+1)) as Texture2D;
        for (int i = 0; i < 5; i++)
        {
            clothesTextureList1.Add(pre);
        }

        //挂载点击事件
        GetComponent<Button>().onClick.AddListener(()=> ClickBigChange());
        // The click handler reads anim, so this lookup has to succeed when Init runs.
        anim = GameObject.Find("huanzhuang").GetComponent<SkeletonAnimation>();
        
    }

    private void ClickBigChange()
    {
        Slot shenti = anim.skeleton.FindSlot("shenti");
        SkinChanger.instance.CreateMeshAttachmentByTexture(shenti, clothesTextureList1[buttonIndex]);
    }
}
