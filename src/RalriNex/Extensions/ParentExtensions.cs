/*
 * Fills a box with a grid of prefab copies. The box of size area, centred on center, is split into
 * edgeObjectCount cells per axis, and one instance is scaled and placed in each cell. World scale
 * is set through SetLossyScale so a scaled parent does not change the cell size.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RalriNex.Extensions
{
    public static class ParentExtensions
    {
        public static List<T> FillWithObject<T>(this Vector3 area, T prefab, Vector3 center, Vector3Int edgeObjectCount, Transform parent = null) where T : MonoBehaviour
        {
            List<T> result = new List<T>();
            // Cell size per axis: area (4,2,2) with counts (2,1,1) gives cells of (2,2,2).
            Vector3 eachSize = new Vector3(area.x / edgeObjectCount.x, area.y / edgeObjectCount.y, area.z / edgeObjectCount.z);
            // Minimum corner of the box, (-2,-1,-1) for the example above centred at the origin.
            Vector3 mostLeftPosition = new Vector3(center.x - area.x / 2, center.y - area.y / 2, center.z - area.z / 2);
            for (int x = 0; x < edgeObjectCount.x; x++)
            {
                for (int y = 0; y < edgeObjectCount.y; y++)
                {
                    for (int z = 0; z < edgeObjectCount.z; z++)
                    {
                        var item = Object.Instantiate(prefab, parent);
                        // World scale equals the cell size, so a prefab one unit across at scale
                        // one fills its cell exactly.
                        item.transform.SetLossyScale(eachSize);
                        // Set in world space after parenting. In the example the cell centres are
                        // at x = -1 and x = 1.
                        item.transform.position = mostLeftPosition + new Vector3(
                                                                      /*(         x axis center           )  +  (object place on the edge)*/
                            x: (eachSize.x / 2) + (x * eachSize.x),
                            y: (eachSize.y / 2) + (y * eachSize.y),
                            z: (eachSize.z / 2) + (z * eachSize.z)
                        );

                        result.Add(item);
                    }
                }
            }

            return result;
        }
    }
}
