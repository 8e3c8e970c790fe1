// Stand-in for the Spine runtime and spine-unity (not served by a registry): a small working replacement written from the callers.
// Skeletons come from Spine JSON exports (TextAsset); animations only keep their length and events (no bone posing, no drawing).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Spine
{
    public class SkeletonData
    {
        public List<SlotData> Slots = new List<SlotData>();
        public List<Animation> Animations = new List<Animation>();
        internal Dictionary<string, Attachment> skin = new Dictionary<string, Attachment>();

        public Animation FindAnimation(string name) => Animations.Find(a => a.Name == name);

        public static SkeletonData Read(string json)
        {
            var d = new SkeletonData();
            JsonElement root = JsonDocument.Parse(json).RootElement;
            foreach (JsonElement s in Items(root, "slots"))
                d.Slots.Add(new SlotData { Name = Str(s, "name"), AttachmentName = Str(s, "attachment") });
            // Only the default skin is read, into one flat table keyed slot/attachment; the Spine
            // runtime builds a Skin for every skin in the export.
            if (root.TryGetProperty("skins", out JsonElement skins) && skins.TryGetProperty("default", out JsonElement skin))
                foreach (JsonProperty slot in skin.EnumerateObject())
                    foreach (JsonProperty a in slot.Value.EnumerateObject())
                        d.skin[slot.Name + "/" + a.Name] = ReadAttachment(a.Name, a.Value);
            var events = new Dictionary<string, EventData>();
            if (root.TryGetProperty("animations", out JsonElement anims))
                foreach (JsonProperty a in anims.EnumerateObject())
                {
                    var anim = new Animation { Name = a.Name, Duration = MaxTime(a.Value) };
                    foreach (JsonElement e in Items(a.Value, "events"))
                    {
                        string n = Str(e, "name");
                        if (!events.TryGetValue(n, out EventData data)) events[n] = data = new EventData { name = n };
                        anim.events.Add(new Event { Time = Num(e, "time"), Data = data });
                    }
                    d.Animations.Add(anim);
                }
            return d;
        }

        static Attachment ReadAttachment(string name, JsonElement e)
        {
            string path = Str(e, "path") ?? name;
            if (Str(e, "type") == "mesh")
            {
                // Vertices keep the exported array as it is and Bones stay null, whereas the Spine
                // runtime splits a weighted mesh's vertices into bone indices and weights.
                var m = new MeshAttachment(name) { Path = path, RegionUVs = Floats(e, "uvs"), Vertices = Floats(e, "vertices"),
                    Edges = Ints(e, "edges"), HullLength = (int)Num(e, "hull") * 2,
                    Triangles = Ints(e, "triangles"), RegionU2 = 1, RegionV2 = 1 };
                m.WorldVerticesLength = m.RegionUVs.Length;
                m.UpdateUVs();
                return m;
            }
            var r = new RegionAttachment(name) { Path = path, X = Num(e, "x"), Y = Num(e, "y"), Rotation = Num(e, "rotation"),
                ScaleX = Num(e, "scaleX", 1), ScaleY = Num(e, "scaleY", 1), Width = Num(e, "width"), Height = Num(e, "height") };
            // With no atlas read, region and mesh UVs span the whole 0..1 texture; spine-unity
            // takes them from the attachment's atlas region.
            r.SetUVs(0, 0, 1, 1, false);
            return r;
        }

        // An animation lasts until the last key or event of any of its timelines.
        static float MaxTime(JsonElement e)
        {
            if (e.ValueKind == JsonValueKind.Array) return e.EnumerateArray().Select(MaxTime).DefaultIfEmpty(0).Max();
            if (e.ValueKind != JsonValueKind.Object) return 0;
            return e.EnumerateObject().Select(p => p.Name == "time" && p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetSingle() : MaxTime(p.Value))
                .DefaultIfEmpty(0).Max();
        }

        static IEnumerable<JsonElement> Items(JsonElement e, string n) =>
            e.TryGetProperty(n, out JsonElement v) ? v.EnumerateArray() : Enumerable.Empty<JsonElement>();
        static float[] Floats(JsonElement e, string n) => Items(e, n).Select(x => x.GetSingle()).ToArray();
        static int[] Ints(JsonElement e, string n) => Items(e, n).Select(x => x.GetInt32()).ToArray();
        static string Str(JsonElement e, string n) => e.TryGetProperty(n, out JsonElement v) ? v.GetString() : null;
        static float Num(JsonElement e, string n, float def = 0) => e.TryGetProperty(n, out JsonElement v) ? v.GetSingle() : def;
    }

    public class SlotData
    {
        public string Name, AttachmentName;
    }

    public class Skeleton
    {
        public SkeletonData Data;
        public List<Slot> Slots = new List<Slot>();

        public Skeleton(SkeletonData data)
        {
            Data = data;
            foreach (SlotData s in data.Slots)
            {
                data.skin.TryGetValue(s.Name + "/" + s.AttachmentName, out Attachment a);
                Slots.Add(new Slot { Data = s, Attachment = a });
            }
        }

        public Slot FindSlot(string slotName) => Slots.Find(s => s.Data.Name == slotName);
    }

    public class Slot
    {
        public SlotData Data;
        public Attachment Attachment;
    }

    public abstract class Attachment
    {
        public string Name { get; }
        public string Path;
        public object RendererObject;
        protected Attachment(string name) { Name = name; }
    }

    public class RegionAttachment : Attachment
    {
        public float y;
        public float[] offset = new float[8];
        public float X, Rotation, ScaleX = 1, ScaleY = 1, Width, Height;
        public float Y { get => y; set => y = value; }
        public float[] UVs = new float[8];

        public RegionAttachment(string name) : base(name) { }

        // Corners in the order bottom-left, upper-left, upper-right, bottom-right; a rotated region turns them a quarter.
        public void SetUVs(float u, float v, float u2, float v2, bool rotate)
        {
            float[] c = { u, v2, u, v, u2, v, u2, v2 };
            int shift = rotate ? 2 : 0;
            for (int i = 0; i < 8; i++) UVs[(i + shift) % 8] = c[i];
        }
    }

    public class MeshAttachment : Attachment
    {
        public int[] triangles;
        public int[] Triangles { get => triangles; set => triangles = value; }
        public int[] Bones, Edges;
        public float[] Vertices, RegionUVs, UVs;
        public int WorldVerticesLength, HullLength;
        public bool RegionRotate;
        public float RegionU, RegionV, RegionU2, RegionV2;

        public MeshAttachment(string name) : base(name) { }

        // Maps the mesh's 0..1 UVs into the region's rectangle of the page.
        public void UpdateUVs()
        {
            float w = RegionU2 - RegionU, h = RegionV2 - RegionV;
            UVs = new float[RegionUVs.Length];
            for (int i = 0; i + 1 < UVs.Length; i += 2)
            {
                float s = RegionUVs[i], t = RegionUVs[i + 1];
                UVs[i] = RegionU + (RegionRotate ? t : s) * w;
                UVs[i + 1] = RegionRotate ? RegionV + h - s * h : RegionV + t * h;
            }
        }
    }

    public enum TextureWrap { MirroredRepeat, ClampToEdge, Repeat }

    public class AtlasPage
    {
        public string name;
        public int width, height;
        public TextureWrap uWrap, vWrap;
        public object rendererObject;
    }

    public class AtlasRegion
    {
        public AtlasPage page;
        public int width, height, originalWidth, originalHeight;
        public bool rotate;
    }

    public class Animation
    {
        public string Name;
        public float Duration;
        internal List<Event> events = new List<Event>();
    }

    public class EventData
    {
        public string name;
    }

    public class Event
    {
        public EventData Data;
        public float Time;
    }

    public class TrackEntry
    {
        public Animation Animation;
        public bool Loop;
        public float TrackTime;
        internal float time;
        internal bool done;
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

        public event TrackEntryDelegate Complete;
        public event TrackEntryEventDelegate Event;

        readonly SkeletonData data;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        /// <summary>
        /// Built from SkeletonData and never mixes; the Spine runtime's AnimationState takes an
        /// AnimationStateData holding mix durations.
        /// </summary>
        public AnimationState(SkeletonData data) { this.data = data; }

        public TrackEntry GetCurrent(int trackIndex) => trackIndex < tracks.Count ? tracks[trackIndex] : null;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Animation a = data.FindAnimation(animationName) ?? throw new ArgumentException("Animation not found: " + animationName);
            while (tracks.Count <= trackIndex) tracks.Add(null);
            return tracks[trackIndex] = new TrackEntry { Animation = a, Loop = loop };
        }

        // Fires each event whose time the play passes and Complete at each play's end; a finished non-looping entry holds.
        public void Update(float delta)
        {
            // Events and Complete are raised here in Update without any skeleton being posed; the
            // Spine runtime's Update only advances time and raises them when the state is applied
            // to a skeleton.
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry e = tracks[i];
                if (e == null || e.done) continue;
                e.TrackTime += delta;
                float d = e.Animation.Duration, from = e.time, to = from + delta;
                while (true)
                {
                    bool end = to >= d;
                    foreach (Event ev in e.Animation.events)
                        if (ev.Time >= from && (ev.Time < to || end && ev.Time <= d))
                        {
                            Event?.Invoke(e, ev);
                            if (tracks[i] != e) break;
                        }
                    if (tracks[i] != e) break;
                    if (!end) { e.time = to; break; }
                    Complete?.Invoke(e);
                    if (tracks[i] != e) break;
                    if (!e.Loop) { e.time = d; e.done = true; break; }
                    if (d <= 0) { e.time = 0; break; }
                    from = 0;
                    to -= d;
                }
            }
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        /// <summary>
        /// Raw Spine JSON, unlike spine-unity, where this field is a SkeletonDataAsset.
        /// </summary>
        public TextAsset skeletonDataAsset;
        public bool loop;
        public Skeleton skeleton;
        [SerializeField] string animationName;

        public Spine.AnimationState AnimationState { get; private set; }

        // Setting a name other than the one playing starts it on track 0 with loop.
        public string AnimationName
        {
            get => AnimationState?.GetCurrent(0)?.Animation.Name ?? animationName;
            set
            {
                animationName = value;
                // A null or empty name goes on to SetAnimation and throws, whereas spine-unity
                // clears track 0 for it.
                if (AnimationState != null && AnimationState.GetCurrent(0)?.Animation.Name != value)
                    AnimationState.SetAnimation(0, value, loop);
            }
        }

        void Awake()
        {
            if (skeletonDataAsset == null) return;
            SkeletonData data = SkeletonData.Read(skeletonDataAsset.text);
            skeleton = new Skeleton(data);
            AnimationState = new Spine.AnimationState(data);
            if (!string.IsNullOrEmpty(animationName)) AnimationState.SetAnimation(0, animationName, loop);
        }

        void Update() => AnimationState?.Update(Time.deltaTime);
    }

    public class SkeletonUtilityBone : MonoBehaviour
    {
        public enum Mode { Follow, Override }
        public Mode mode;
    }
}

namespace Spine.Unity.Modules
{
    // No physics rig: Apply marks the ragdoll active and lets the bodies under it fall.
    public class SkeletonRagdoll2D : MonoBehaviour
    {
        public bool IsActive { get; private set; }

        public void Apply()
        {
            IsActive = true;
            // Only bodies already under the object turn Dynamic; spine-unity's ragdoll builds its
            // own bodies and joints for the skeleton's bones.
            foreach (Rigidbody2D body in GetComponentsInChildren<Rigidbody2D>()) body.bodyType = RigidbodyType2D.Dynamic;
        }
    }
}
