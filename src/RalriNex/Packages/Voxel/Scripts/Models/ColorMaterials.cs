/*
 * ScriptableObject asset, created from the Game/ColorMaterals menu, that maps Color32 keys to
 * Materials through a serializable dictionary subclass.
 */
using System;
using RocketUtils.SerializableDictionary;
using UnityEngine;

namespace RalriNex.Packages.Voxel.Scripts.Models
{
    [CreateAssetMenu(menuName = "Game/ColorMaterals")]
    public class ColorMaterials: ScriptableObject 
    {
        public ColorMaterialDictionary Materials;

        [Serializable]
        public class ColorMaterialDictionary: SerializableDictionary<Color32, Material> {}
    }

}
