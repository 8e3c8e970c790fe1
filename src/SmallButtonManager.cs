/*
 * One pooled outfit button. Init loads the four clothing textures numbered buttonIndex + 1 and
 * finds the skeleton on the object named "huanzhuang". A click sends those textures through
 * SkinChanger.instance onto six named slots. Region slots get texture 1 or 3, and mesh slots get
 * texture 2 or 4.
 */
using UnityEngine;
using ZendaRa;
using UnityEngine.UI;
using Spine.Unity;
using Spine;
using System.Collections.Generic;

public class SmallButtonManager : PoolObject
{
    private int buttonIndex;
    private SkeletonAnimation anim;
    List<Texture2D> sList1 = new List<Texture2D>();
    List<Texture2D> sList2 = new List<Texture2D>();
    List<Texture2D> sList3 = new List<Texture2D>();
    List<Texture2D> sList4 = new List<Texture2D>();

    public void Init(int number)
    {
        buttonIndex = number;
        // Loads the same four textures five times, so each list holds five identical entries;
        // ClickSmallChange indexes them by buttonIndex, so that must stay below 5.
        for (int i = 0; i < 5; i++)
        {
            // For buttonIndex 0 the names end xiaohaiyifu1_1 to xiaohaiyifu1_4. A missing resource
            // loads as null, and the SkinChanger methods skip a null texture.
            Texture2D texture = Resources.Load("Prefab/TestChangeClothes/xiaohaiyifu" + (buttonIndex + 1) + "_1") as Texture2D;
            Texture2D texture2 = Resources.Load("Prefab/TestChangeClothes/xiaohaiyifu" + (buttonIndex + 1) + "_2") as Texture2D;
            Texture2D texture3 = Resources.Load("Prefab/TestChangeClothes/xiaohaiyifu" + (buttonIndex + 1) + "_3") as Texture2D;
            Texture2D texture4 = Resources.Load("Prefab/TestChangeClothes/xiaohaiyifu" + (buttonIndex + 1) + "_4") as Texture2D;
            sList1.Add(texture);
            sList2.Add(texture2);
            sList3.Add(texture3);
            sList4.Add(texture4);
        }

        GetComponent<Button>().onClick.AddListener(() =>
        {
            ClickSmallChange();
        });
        // The lookup happens at Init, so the "huanzhuang" object must already exist by then.
        anim = GameObject.Find("huanzhuang").GetComponent<SkeletonAnimation>();

    }

    /// <summary>
    /// Each slot is handled independently. A slot that is missing or holds the wrong attachment
    /// kind stays unchanged, and the other slots are still updated.
    /// </summary>
    void ClickSmallChange()
    {
        Slot slot = anim.skeleton.FindSlot("yixiu1_2");
        SkinChanger.instance.CreateRegionAttachmentByTexture(slot, sList1[buttonIndex]);

        Slot slot2 = anim.skeleton.FindSlot("yixiu2_2");
        SkinChanger.instance.CreateRegionAttachmentByTexture(slot2, sList1[buttonIndex]);

        Slot slot3 = anim.skeleton.FindSlot("xiaohaiyifu");
        SkinChanger.instance.CreateMeshAttachmentByTexture(slot3, sList2[buttonIndex]);

        Slot slot4 = anim.skeleton.FindSlot("yixiu2_1");
        SkinChanger.instance.CreateRegionAttachmentByTexture(slot4, sList3[buttonIndex]);

        Slot slot5 = anim.skeleton.FindSlot("yixiu_1_1");
        SkinChanger.instance.CreateRegionAttachmentByTexture(slot5, sList3[buttonIndex]);

        Slot slot6 = anim.skeleton.FindSlot("xiaohaikuzi");
        SkinChanger.instance.CreateMeshAttachmentByTexture(slot6, sList4[buttonIndex]);
    }
}
