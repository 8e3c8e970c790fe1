/*
 * Swaps textures on Spine skeleton slots at runtime. Each Create method copies the slot's current
 * attachment into a new one of the same kind. It points the copy at a one-page atlas region that
 * CreateRegion builds from the texture, and gives that page a new Sprites/Default material holding
 * the texture. It then installs the copy on the slot. Start does this once to show the entered
 * stage's character image on the first registered slot, and other components call in through the
 * static instance.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

[System.Serializable]
public class TextureRegister
{
    public string slotName;
    public Texture2D texture;
}

[RequireComponent(typeof(SkeletonAnimation))]
public class SkinChanger : MonoBehaviour
{
    /// <summary>
    /// Awake assigns this, so the last SkinChanger to wake is the one that other scripts reach.
    /// </summary>
    public static SkinChanger instance;
    public TextureRegister[] textureRegister;
    SkeletonAnimation anim;

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        anim = GetComponent<SkeletonAnimation>();
        // The dictionary key is the entered stage number as a string. A characterImage of "-1"
        // leaves the skeleton unchanged.
        string id = GameData.Instance.stageDataDictionary[string.Empty + GameData.Instance.dataUnion.currentEnterProcess].characterImage;
        if (id != "-1")
        {
            // Only the first registered entry is used. Its texture field is overwritten with the
            // image loaded from the Resources "Texture" folder.
            textureRegister[0].texture = Resources.Load("Texture/" + id, typeof(Texture2D)) as Texture2D;
            CreateRegionAttachmentByTexture(anim.skeleton.FindSlot(textureRegister[0].slotName), textureRegister[0].texture);
        }
    }

    /// <summary>
    /// slot绑定的附着点必须为RegionAttachment
    /// 使用RegionAttachment创建的对象只允许转化为另外一个RegionAttachment
    /// </summary>
    public Material CreateRegionAttachmentByTexture(Slot slot, Texture2D texture)
    {
        if (slot == null) return null;
        RegionAttachment attachment = slot.Attachment as RegionAttachment;
        // Returns null and leaves the slot unchanged when the slot is missing, when its attachment
        // is not a RegionAttachment, or when no texture is given.
        if (attachment == null || texture == null) return null;
        RegionAttachment attachmentNew = new RegionAttachment(attachment.Name);
        attachmentNew.RendererObject = CreateRegion(texture);
        attachmentNew.Width = attachment.Width;
        attachmentNew.Height = attachment.Height;
        attachmentNew.offset = attachment.offset;
        attachmentNew.Path = attachment.Path;
        attachmentNew.X = attachment.X;
        attachmentNew.y = attachment.Y;
        attachmentNew.Rotation = attachment.Rotation;
        attachmentNew.ScaleX = attachment.ScaleX;
        attachmentNew.ScaleY = attachment.ScaleY;
        // The UVs span the whole texture, unrotated, because the region is the entire image rather
        // than one piece of an atlas.
        attachmentNew.SetUVs(0, 1, 1, 0, false);

        Material mat = new Material(Shader.Find("Sprites/Default"));
        mat.mainTexture = texture;
        (attachmentNew.RendererObject as AtlasRegion).page.rendererObject = mat;

        slot.Attachment = attachmentNew;
        return mat;
    }

    /// <summary>
    /// slot绑定的附着点必须为MeshAttachment
    /// 使用MeshAttachment创建的对象只允许转化为另外一个MeshAttachment
    /// </summary>
    public Material CreateMeshAttachmentByTexture(Slot slot, Texture2D texture)
    {
        if (slot == null) return null;
        MeshAttachment attachment = slot.Attachment as MeshAttachment;
        if (attachment == null || texture == null) return null;
        // Mesh geometry arrays are assigned by reference from the old attachment. Only the region,
        // the UV bounds and the computed UVs differ.
        MeshAttachment attachmentNew = new MeshAttachment(attachment.Name);
        attachmentNew.RendererObject = CreateRegion(texture);
        attachmentNew.Path = attachment.Path;
        attachmentNew.Bones = attachment.Bones;
        attachmentNew.Edges = attachment.Edges;
        attachmentNew.Triangles = attachment.triangles;
        attachmentNew.Vertices = attachment.Vertices;
        attachmentNew.WorldVerticesLength = attachment.WorldVerticesLength;
        attachmentNew.HullLength = attachment.HullLength;
        // The region bounds cover the full texture, and UpdateUVs then maps the copied RegionUVs
        // into them.
        attachmentNew.RegionRotate = false;
        attachmentNew.RegionU = 0;
        attachmentNew.RegionV = 1f;
        attachmentNew.RegionU2 = 1f;
        attachmentNew.RegionV2 = 0;
        attachmentNew.RegionUVs = attachment.RegionUVs;
        attachmentNew.UpdateUVs();
        Material mat = new Material(Shader.Find("Sprites/Default"));
        mat.mainTexture = texture;
        (attachmentNew.RendererObject as AtlasRegion).page.rendererObject = mat;

        slot.Attachment = attachmentNew;
        return mat;
    }

    /// <summary>
    /// Builds a region covering the whole texture on a new page of the same size. The page clamps
    /// at the edges so sampling does not wrap around.
    /// </summary>
    private AtlasRegion CreateRegion(Texture2D texture)
    {
        AtlasRegion region = new AtlasRegion();
        region.width = texture.width;
        region.height = texture.height;
        region.originalWidth = texture.width;
        region.originalHeight = texture.height;
        region.rotate = false;
        region.page = new AtlasPage();
        region.page.name = texture.name;
        region.page.width = texture.width;
        region.page.height = texture.height;
        region.page.uWrap = TextureWrap.ClampToEdge;
        region.page.vWrap = TextureWrap.ClampToEdge;
        return region;

    }
}
