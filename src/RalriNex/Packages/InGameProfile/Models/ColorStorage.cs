using System;
using System.Collections.Generic;
using UnityEngine;

namespace RalriNex.Packages.InGameProfile.Models
{
    // The colours bot profiles are given.
    [Serializable]
    public class ColorStorage
    {
        public List<Color> Colors = new List<Color>();
    }
}
