/*
 * Tests whether a layer index is set in a LayerMask; for example, layer 3 checks bit value 8.
 */
using UnityEngine;
// ReSharper disable All

public static class LayerExtensions
{
     public static bool Contains(this LayerMask mask, int layer)
     {
         return (mask.value & (1 << layer)) > 0;
     }
}
