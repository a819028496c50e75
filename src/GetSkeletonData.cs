using UnityEngine;

/// <summary>
/// Gọi hàm get data của Skeleton mỗi khi kích hoạt object, tránh loang lổ
/// </summary>
public class GetSkeletonData : MonoBehaviour {

    /// <summary>
    /// Reloads the skeleton data each time the object wakes, to avoid patchy rendering.
    /// </summary>
    public SkeletonDataAsset skeletonDataAsset;

    void Awake()
    {
        skeletonDataAsset.GetSkeletonData(true);
    }
}
