/*
 * Static helpers that build the hierarchy path of a Transform and choose a prefab by screen aspect
 * ratio.
 */
using FenleZo;
using UnityEngine;

namespace FenleZo
{
    public class JalbeRel
    {
        /// <summary>
        /// Recurses up to the root. For example, object "B" under root "A" gives "/A/B".
        /// </summary>
        public static string GetObjectPath(Transform current)
        {
            if (current.parent == null)
            {
                return "/" + current.name;
            }
            return GetObjectPath(current.parent) + "/" + current.name;
        }

        /// <summary>
        /// Needs at least one entry, since entry 0 is the default whatever its startAspectRatio is.
        /// </summary>
        public static GameObject GetAspectRatioPrefab(PrefabForAspectRatio[] prefabForAspectRatios)
        {
            float aspectRatio = (1f * Screen.width) / (1f * Screen.height);
            PrefabForAspectRatio prefab = prefabForAspectRatios[0];

            // The last later entry whose start is at or below the ratio wins. For example, with
            // starts 0, 1.5 and 2.0, a 1920x1080 screen (about 1.78) gets entry 1. The entries are
            // therefore expected in rising order.
            for (int i = 1; i < prefabForAspectRatios.Length; i++)
            {
                if (aspectRatio >= prefabForAspectRatios[i].startAspectRatio)
                {
                    prefab = prefabForAspectRatios[i];
                }
            }

            return prefab.prefab;
        }
    }
}
