using System.Collections.Generic;
using UnityEngine;

// Difficulties settings
[System.Serializable]
public struct DifficultySetting
{
    public float patchRadiusFromEachOther;
    public float patchFromHoleAllowance;
    /// <summary>
    /// Only the count is used by the generator: one hole per entry.
    /// </summary>
    public List<ClothType> numHoles;
    public int numberOfAllowedLinks;
    /// <summary>
    /// Multiplies hole positions, so values above 1 spread the holes out.
    /// </summary>
    public float holeBleedFromWorldBound; // The more bleed, the closer it is to the world edge.
    public float holeDistanceFromEachOther;
    public float worldWidth;
    public float worldHeight;
}
