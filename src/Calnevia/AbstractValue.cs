/*
 * Empty serializable base class; TestValue derives from it and ValueBoard holds an array of it.
 */
using System;
using UnityEngine;

namespace Calnevia
{
    [Serializable]
    public class AbstractValue
    {
    }
} // namespace Calnevia
