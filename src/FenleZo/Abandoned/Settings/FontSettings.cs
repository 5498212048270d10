/*
 * Declares an empty ScriptableObject type with no fields of its own.
 */
using UnityEngine;

namespace FenleZo.Abandoned.Settings
{
    public class FontSettings : ScriptableObject
    {
    }
}
