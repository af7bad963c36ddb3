using Spine.Unity;
using UnityEngine;

public class MineAsset : MonoBehaviour
{
    public static MineAsset Instance;

    // 0: the mine's monster, 1: its boss.
    public SkeletonDataAsset[] dataAssets;

    void Awake()
    {
        Instance = this;
    }
}
