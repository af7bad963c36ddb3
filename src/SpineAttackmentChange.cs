/*
 * Dresses a Spine skeleton from a ManagerData: each entry point turns the data's hair, eye and
 * nose indices into attachment names, and SetParts puts them on the three slots.
 */
using Spine.Unity;
using UnityEngine;

public class SpineAttackmentChange : MonoBehaviour
{
    public SkeletonAnimation skeletonAnimation;
    public string hairSlot = "hair";
    public string eyesSlot = "eyes";
    public string noseSlot = "nose";
    public string headSlot = "head";

    public void Init(ManagerData aData)
    {
        // Indices are zero-based and names one-based, so eyes 0 gives "eye1"; the nose is capped,
        // so any nose of 2 or more gives "nose3".
        SetParts("hair" + (aData.GetHair() + 1), "eye" + (aData.eyes + 1), "nose" + (Mathf.Min(aData.nose, 2) + 1));
    }

    public void InitCommon(ManagerData aData)
    {
        skeletonAnimation.Skeleton.SetAttachment(headSlot, Constant.COMMON_HEAD[0]);
        // Clamping puts an out-of-range index on the first or last table entry instead of
        // throwing.
        SetParts(Constant.COMMON_HAIR[Mathf.Clamp(aData.GetHair(), 0, Constant.COMMON_HAIR.Length - 1)],
            Constant.COMMON_EYES[Mathf.Clamp(aData.eyes, 0, Constant.COMMON_EYES.Length - 1)],
            Constant.COMMON_NOSE[Mathf.Clamp(aData.nose, 0, Constant.COMMON_NOSE.Length - 1)]);
    }

    void SetParts(string hair, string eyes, string nose)
    {
        skeletonAnimation.Skeleton.SetAttachment(hairSlot, hair);
        skeletonAnimation.Skeleton.SetAttachment(eyesSlot, eyes);
        skeletonAnimation.Skeleton.SetAttachment(noseSlot, nose);
    }
}
