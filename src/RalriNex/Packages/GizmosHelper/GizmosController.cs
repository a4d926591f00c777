/*
 * Scene-wide debug drawing service. Callers register keyed sphere, line and path packs, and
 * OnDrawGizmos draws every registered pack each time gizmos are drawn. Each shape kind keeps its
 * own list, and the Draw methods keep at most one pack per key in each list. Packs are held by
 * reference, so changing a pack's fields after registering it changes what is drawn without
 * calling Draw again.
 */
using System.Collections.Generic;
using Assets.CalreTroPackages.RocketUtils.Runtime;
using UnityEngine;

namespace RalriNex.Packages.GizmosHelper
{
    public class GizmosController : SingletonBehaviour<GizmosController>
    {
        protected override void OnAwake()
        {
        }
        List<SphereDebugPack> _spheres = new List<SphereDebugPack>();
        List<LineDebugPack> _lines = new List<LineDebugPack>();
        List<PathDebugPack> _paths = new List<PathDebugPack>();

        private void OnDrawGizmos()
        {
            foreach (var sphere in _spheres)
            {
                Gizmos.color = sphere.Color;
                Gizmos.DrawSphere(sphere.Position, sphere.Radius);
            }
            foreach (var line in _lines)
            {
                Gizmos.color = line.Color;
                Gizmos.DrawLine(line.Start, line.End);
            }
            // A path draws a sphere at every waypoint and a line from each waypoint back to the
            // one before it, so three waypoints give three spheres and two lines. Only the colour
            // and radius of Sphere and the colour of Line are used; their own positions are
            // ignored.
            foreach (var path in _paths)
            {
                for (int i = 0; i < path.Waypoints.Length; i++)
                {
                    Gizmos.color = path.Sphere.Color;
                    Gizmos.DrawSphere(path.Waypoints[i], path.Sphere.Radius);
                    if (i > 0)
                    {
                        Gizmos.color = path.Line.Color;
                        Gizmos.DrawLine(path.Waypoints[i-1], path.Waypoints[i]);
                    }
                }
            }
        }

        // A pack replaces the one of the same key, and stays drawn until Remove(key).
        public void DrawLine(LineDebugPack pack)
        {
            _lines.RemoveAll(g => g.Key == pack.Key);
            _lines.Add(pack);
        }

        public void DrawSphere(SphereDebugPack pack)
        {
            _spheres.RemoveAll(g => g.Key == pack.Key);
            _spheres.Add(pack);
        }
        public void DrawPath(PathDebugPack pack)
        {
            _paths.RemoveAll(g => g.Key == pack.Key);
            _paths.Add(pack);
        }
        /// <summary>
        /// Searches lines first, then spheres, then paths, and removes only the first match. A key
        /// used in two lists therefore needs one call per list. An unknown key changes nothing.
        /// </summary>
        public void Remove(string key)
        {
            int index = _lines.FindIndex(g => g.Key == key);
            if (index != -1)
            {
                _lines.RemoveAt(index);
                return;
            }
            index = _spheres.FindIndex(g => g.Key == key);
            if (index != -1)
            {
                _spheres.RemoveAt(index);
                return;
            }
            index = _paths.FindIndex(g => g.Key == key);
            if (index != -1)
            {
                _paths.RemoveAt(index);
                return;
            }
        }

    }
    public class DebugPack
    {
        public string Key;
        public Color Color;

        public DebugPack(string key, Color color)
        {
            this.Key = key;
            this.Color = color;
        }
    }
    public class SphereDebugPack :DebugPack
    {
        public Vector3 Position;
        public float Radius;
        /// <summary>
        /// The default key here is an empty string, while LineDebugPack defaults to null. Packs
        /// left on the same default key replace each other within their list.
        /// </summary>
        public SphereDebugPack(Color color, float radius, string key = "", Vector3 position = default) : base(key, color)
        {
            this.Position = position;
            this.Radius = radius;
        }
    } 
    public class LineDebugPack :DebugPack
    {
        public Vector3 Start;
        public Vector3 End;

        public LineDebugPack(Color color, string key = default, Vector3 start = default, Vector3 end = default) : base(key, color)
        {
            this.Start = start;
            this.End = end;
        }
    }
    public class PathDebugPack : DebugPack
    {
        public Vector3[] Waypoints;
        public SphereDebugPack Sphere;
        public LineDebugPack Line;
        
        /// <summary>
        /// The base colour is fixed to white; OnDrawGizmos colours paths from Sphere and Line
        /// instead.
        /// </summary>
        public PathDebugPack(string key, Vector3[] waypoints, SphereDebugPack sphere, LineDebugPack line) : base(key, Color.white)
        {
            this.Waypoints = waypoints;
            this.Line = line;
            this.Sphere = sphere;
        }
    }
}
