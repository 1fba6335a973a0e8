/*
 * Declares achievement type identifiers as enum values, with NONE as zero.
 */
using UnityEngine;

public class AchievementTypeID {
    public enum ID {
        NONE = 0,
        Type_01 = 2,
        Type_02 = 3,
    }
}
