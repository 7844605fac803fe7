/*
 * Holds fixed rectangular field regions for two futsal layouts, keyed "futsalBigField" and
 * "futsalLittleField". A static constructor fills the table once, before its first use, and
 * exposes it through a readonly field, so every lookup by key returns the same shared lists.
 */
using System.Collections.Generic;
using UnityEngine;

public static class RegionContainer
{
    public static readonly Dictionary<string, List<FieldRegion>> mRegionDictionary;

    static RegionContainer()
    {
        // Dictionary.Add throws on a duplicate key, so each layout name may appear only once.
        Dictionary<string, List<FieldRegion>> regionDictionary = new Dictionary<string,List<FieldRegion>>();

        // Regions come in mirrored pairs about X = 0: each positive-X rectangle has a negative-X
        // twin with the same Z span, seven per side, and every region here carries a limit of 1.
        regionDictionary.Add("futsalBigField", new List<FieldRegion>()
        {
            new FieldRegion(7.5f, 9.5f, -57f, -54f, 1, "High"),
            new FieldRegion(7.5f, 9.5f, -54f, -49f, 1, "High"),
            new FieldRegion(5.74f, 7.5f, -55.76f, -54f, 1, "High"),
            new FieldRegion(3.75f, 7.5f, -54f, -49f, 1, "High"),
            new FieldRegion(0f, 3.75f, -54f, -49f, 1, "High"),
            new FieldRegion(0f, 9.5f, -49f, -44f, 1, "Low"),
            new FieldRegion(0f, 9.5f, -39f, -44f, 1, "Low"),
            new FieldRegion(-9.5f, -7.5f, -57f, -54f, 1, "High"),
            new FieldRegion(-9.5f, -7.5f, -54f, -49f, 1, "High"),
            new FieldRegion(-7.5f, -5.74f, -55.76f, -54f, 1, "High"),
            new FieldRegion(-7.5f, -3.75f, -54f, -49f, 1, "High"),
            new FieldRegion(-3.75f, 0f, -54f, -49f, 1, "High"),
            new FieldRegion(-9.5f, 0f, -49f, -44f, 1, "Low"),
            new FieldRegion(-9.5f, 0f, -39f, -44f, 1, "Low")
        });

        // Little-field regions use the same left-right mirroring, five per side, each with a limit
        // of 2, and two regions per side are tagged "High".
        regionDictionary.Add("futsalLittleField", new List<FieldRegion>()
        {
            new FieldRegion(6f, 7.5f, -60f, -55.76f, 2, "Low"),
            new FieldRegion(4.5f, 7.5f, -55.76f, -54f, 2, "High"),
            new FieldRegion(4.5f, 7.5f, -54f, -50.75f, 2, "Low"),
            new FieldRegion(0f, 4.5f, -54f, -50.75f, 2, "High"),
            new FieldRegion(0f, 7.5f, -50.75f, -47.5f, 2, "Low"),
            new FieldRegion(-7.5f, -6f, -60f, -55.76f, 2, "Low"),
            new FieldRegion(-7.5f, -4.5f, -55.76f, -54f, 2, "High"),
            new FieldRegion(-7.5f, -4.5f, -54f, -50.75f, 2, "Low"),
            new FieldRegion(-4.5f, 0f, -54f, -50.75f, 2, "High"),
            new FieldRegion(-7.5f, 0f, -50.75f, -47.5f, 2, "Low")
            
        });

        mRegionDictionary = regionDictionary;
    }


}
