using System;
using UnityEngine;

namespace FenleZo
{
    // The prefab used from startAspectRatio (width / height) up; see JalbeRel.GetAspectRatioPrefab.
    [Serializable]
    public class PrefabForAspectRatio
    {
        public float startAspectRatio;
        public GameObject prefab;
    }
}
