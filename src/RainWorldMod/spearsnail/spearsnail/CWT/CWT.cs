/*
 * Attaches extra per-spear state to game Spear objects without changing the Spear class, using a
 * weak table keyed by spear instance. GetSpearData creates the record on first access, so all
 * callers share one record per spear.
 */
using RWCustom;
using System.Runtime.CompilerServices;
using static System.Net.Mime.MediaTypeNames;
using Color = UnityEngine.Color;

using UnityEngine;

namespace spearsnail
{
    public static class SpearCWT
    {
        public static readonly ConditionalWeakTable<Spear, SpearData> spearDataCWT = new();

        public class SpearData
        {
            public UnityEngine.Color spearColor;

            public UnityEngine.Color spearGradient = new UnityEngine.Color(0.62f, 0.36f, 0.82f, 1f);

            public bool visibleaftershot = false;

            public Snail creator;

            public float poisonAmount;
        }

        public static SpearData GetSpearData(this Spear self) => spearDataCWT.GetValue(self, _ => new());

    }
}
