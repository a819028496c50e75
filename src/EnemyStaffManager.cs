/*
 * An asset grouping the stats of five creep types, one EnemyStaff field per type, edited in the
 * Inspector.
 */
using UnityEngine;

public class EnemyStaffManager : ScriptableObject {
    [Header("Lính chuỳ")]
    public EnemyStaff creep1;
    [Header("Sát thủ")]
    public EnemyStaff creep2;
    [Header("Phù thuỷ")]
    public EnemyStaff creep3;
    [Header("Quái to")]
    public EnemyStaff creep4;
    [Header("Cung thủ")]
    public EnemyStaff creep5;
}

/// <summary>
/// The stats of one creep type.
/// </summary>
[System.Serializable]
public class EnemyStaff {
}
