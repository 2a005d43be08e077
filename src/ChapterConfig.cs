/*
 * Per-level settings in level order; each level holds only its replay price.
 */
using System;
using UnityEngine;

public class ChapterConfig : MonoBehaviour
{
    [Serializable]
    public class Level
    {
        public int replayPrice;
    }

    public Level[] levels;   // levels[0] is level 1
}
