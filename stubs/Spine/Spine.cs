// Stand-in for the Spine runtime's Unity parts (SkeletonAnimator, SkeletonDataAsset, Skeleton): a plain stand-in, nothing is drawn; the skin and colour are kept.
using UnityEngine;

namespace Spine
{
    public class Skeleton
    {
        public string Skin;
        public float R = 1, G = 1, B = 1, A = 1;
    }
    public class SkeletonData { public string Name; }
}

public class SkeletonDataAsset : ScriptableObject
{
    Spine.SkeletonData data;
    public Spine.SkeletonData GetSkeletonData(bool quiet) { return data ?? (data = new Spine.SkeletonData { Name = name }); }
}

public class SkeletonAnimator : MonoBehaviour
{
    public SkeletonDataAsset skeletonDataAsset;
    public string initialSkinName;
    public Spine.Skeleton skeleton = new Spine.Skeleton();

    /// <summary>Rebuilds the skeleton with the initial skin.</summary>
    public void Reset() { skeleton = new Spine.Skeleton { Skin = initialSkinName }; }
    void Awake() { if (skeleton.Skin == null) skeleton.Skin = initialSkinName; }
}

public static class SkeletonExtensions
{
    public static void SetColor(this Spine.Skeleton skeleton, Color color)
    {
        skeleton.R = color.r; skeleton.G = color.g; skeleton.B = color.b; skeleton.A = color.a;
    }
}
