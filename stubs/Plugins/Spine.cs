// Stand-in for the Spine runtime (Spine, Spine.Unity): no meshes; skins, slots, attachments by name, and animations that run for 1 s of game time and raise Complete.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Spine
{
    public class Animation
    {
        public const float DefaultDuration = 1f;   // the stand-in has no timelines: every animation lasts this long
        public Animation(string name, float duration = DefaultDuration) { Name = name; Duration = duration; }
        public string Name { get; }
        public float Duration { get; set; }
    }

    public class Attachment
    {
        public Attachment(string name) { Name = name; }
        public string Name { get; }
    }

    public class SlotData
    {
        public SlotData(int index, string name) { Index = index; Name = name; }
        public int Index { get; }
        public string Name { get; }
    }

    public class Slot
    {
        public Slot(SlotData data) { Data = data; }
        public SlotData Data { get; }
        public Attachment Attachment { get; set; }
    }

    public class Skin
    {
        readonly Dictionary<(int, string), Attachment> attachments = new Dictionary<(int, string), Attachment>();
        public Skin(string name) { Name = name; }
        public string Name { get; }
        public void SetAttachment(int slotIndex, string name, Attachment attachment) { attachments[(slotIndex, name)] = attachment; }
        public Attachment GetAttachment(int slotIndex, string name) { Attachment a; return attachments.TryGetValue((slotIndex, name), out a) ? a : null; }
    }

    // With no skeleton file, skins, slots and animations come into being when first named.
    public class SkeletonData
    {
        readonly List<Skin> skins = new List<Skin>();
        readonly List<SlotData> slots = new List<SlotData>();
        readonly List<Animation> animations = new List<Animation>();
        public SkeletonData() { DefaultSkin = FindSkin("default"); }
        public Skin DefaultSkin { get; }
        public Skin FindSkin(string name) { return Find(skins, s => s.Name == name, () => new Skin(name)); }
        public SlotData FindSlot(string name) { return Find(slots, s => s.Name == name, () => new SlotData(slots.Count, name)); }
        public Animation FindAnimation(string name) { return Find(animations, a => a.Name == name, () => new Animation(name)); }
        static T Find<T>(List<T> list, Func<T, bool> match, Func<T> make) { var x = list.FirstOrDefault(match); if (x == null) { x = make(); list.Add(x); } return x; }
    }

    public class Skeleton
    {
        readonly List<Slot> slots = new List<Slot>();
        public Skeleton(SkeletonData data) { Data = data; }
        public SkeletonData Data { get; }
        public Skin Skin { get; private set; }

        public void SetSkin(string skinName) { SetSkin(Data.FindSkin(skinName)); }
        public void SetSkin(Skin newSkin) { Skin = newSkin; }
        public Slot FindSlot(string slotName)
        {
            var data = Data.FindSlot(slotName);
            var slot = slots.FirstOrDefault(s => s.Data == data);
            if (slot == null) slots.Add(slot = new Slot(data));
            return slot;
        }
        // The skin's attachment of that name, else the default skin's, else a new one of that name.
        public Attachment GetAttachment(string slotName, string attachmentName)
        {
            int index = Data.FindSlot(slotName).Index;
            var a = (Skin != null ? Skin.GetAttachment(index, attachmentName) : null) ?? Data.DefaultSkin.GetAttachment(index, attachmentName);
            if (a == null) Data.DefaultSkin.SetAttachment(index, attachmentName, a = new Attachment(attachmentName));
            return a;
        }
        public void SetAttachment(string slotName, string attachmentName)
        {
            FindSlot(slotName).Attachment = attachmentName == null ? null : GetAttachment(slotName, attachmentName);
        }
        public void SetToSetupPose() { SetSlotsToSetupPose(); }
        public void SetSlotsToSetupPose() { foreach (var s in slots) s.Attachment = null; }
    }

    public class TrackEntry
    {
        public Animation Animation { get; internal set; }
        public bool Loop { get; set; }
        public float TrackTime { get; set; }
        public float AnimationEnd { get { return Animation.Duration; } }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public event TrackEntryDelegate Complete;

        readonly SkeletonData data;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();
        public AnimationState(SkeletonData data) { this.data = data; }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry { Animation = data.FindAnimation(animationName), Loop = loop };
            while (tracks.Count <= trackIndex) tracks.Add(null);
            tracks[trackIndex] = entry;
            return entry;
        }

        // Moves every track on by delta seconds: Complete at each end of a loop (once for a non-looping one).
        public void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                var e = tracks[i];
                if (e == null) continue;
                float before = e.TrackTime;
                e.TrackTime += delta;
                float end = e.AnimationEnd;
                if (end > 0 && (e.Loop ? Math.Floor(e.TrackTime / end) > Math.Floor(before / end) : before < end && e.TrackTime >= end))
                    Complete?.Invoke(e);
            }
        }
    }
}

namespace Spine.Unity
{
    // A blank placeholder asset: its skeleton data holds whatever is asked of it by name.
    public class SkeletonDataAsset
    {
        SkeletonData data;
        public SkeletonData GetSkeletonData(bool quiet) { return data ?? (data = new SkeletonData()); }
    }

    // Skeleton and animation state of a Spine component, built from its data asset.
    internal class SkeletonInstance
    {
        public Skeleton skeleton;
        public Spine.AnimationState state;

        // A new skeleton and a new animation state (handlers on the old state are dropped, as in Spine).
        public void Build(ref SkeletonDataAsset asset, string skin, string animation, bool loop)
        {
            if (asset == null) asset = new SkeletonDataAsset();
            var data = asset.GetSkeletonData(false);
            skeleton = new Skeleton(data);
            if (!string.IsNullOrEmpty(skin)) skeleton.SetSkin(skin);
            state = new Spine.AnimationState(data);
            if (!string.IsNullOrEmpty(animation)) state.SetAnimation(0, animation, loop);
        }
    }

    // SkeletonAnimation and SkeletonAnimator (a mesh skeleton); SkeletonAnimation ticks its animation state with game time.
    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName;
        internal readonly SkeletonInstance instance = new SkeletonInstance();

        public bool valid { get { return instance.skeleton != null; } }
        public Skeleton Skeleton { get { if (!valid) Initialize(false); return instance.skeleton; } }
        public virtual void Initialize(bool overwrite) { if (overwrite || !valid) instance.Build(ref skeletonDataAsset, initialSkinName, null, false); }
    }

    public class SkeletonAnimator : SkeletonRenderer { }

    public class SkeletonAnimation : SkeletonRenderer
    {
        public string startingAnimation;
        public bool loop;
        public override void Initialize(bool overwrite) { if (overwrite || !valid) instance.Build(ref skeletonDataAsset, initialSkinName, startingAnimation, loop); }
        public virtual void Update() { if (valid) instance.state.Update(Time.deltaTime); }
    }

    // The UI skeleton (a Graphic): its animation state ticks with game time while it is active.
    public class SkeletonGraphic : UnityEngine.UI.MaskableGraphic
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName;
        public string startingAnimation;
        public bool startingLoop;
        readonly SkeletonInstance instance = new SkeletonInstance();

        public bool IsValid { get { return instance.skeleton != null; } }
        public Spine.AnimationState AnimationState { get { if (!IsValid) Initialize(false); return instance.state; } }
        public void Initialize(bool overwrite) { if (overwrite || !IsValid) instance.Build(ref skeletonDataAsset, initialSkinName, startingAnimation, startingLoop); }
        public void SetSkeletonDataAsset(SkeletonDataAsset asset) { skeletonDataAsset = asset; }
        public virtual void Update() { if (IsValid) instance.state.Update(Time.deltaTime); }
    }
}
