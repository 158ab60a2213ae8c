/*
 * Static holder of one string constant naming an achievement identifier.
 */
using UnityEngine;

public static class GPGSIds
{
    public const string achievement_test = "ACHIEVEMENT_ID_PLACEHOLDER";
}
