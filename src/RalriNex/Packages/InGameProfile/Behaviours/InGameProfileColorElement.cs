/*
 * Applies a profile colour to a set of UI graphics and to chosen material slots of renderers. The
 * colour is drawn from ProfilePickerController each time the component is enabled, so re-enabling
 * can change it, and it is counted as used in the picker's record.
 */
using Assets.CalreTroPackages.RocketUtils.Runtime;
using RalriNex.Packages.InGameProfile.Controllers;
using UnityEngine;
using UnityEngine.UI;

namespace RalriNex.Packages.InGameProfile.Behaviours
{
    public class InGameProfileColorElement : MonoBehaviour
    {
        [SerializeField] 
        private Graphic[] _colorTargetElements;
        [SerializeField] 
        private MaterialTarget[] _rendererMaterialTargets;
        
        public Color Color { get; private set; }
        
        private void OnEnable()
        {
            Color = SingletonBehaviour<ProfilePickerController>.Instance.GetColor();

            foreach (var element in _colorTargetElements)
            {
                element.color = Color;
            }

            foreach (var target in _rendererMaterialTargets)
            {
                // MaterialIndex must lie within the renderer's materials array.
                target.Renderer.materials[target.MaterialIndex].color = Color;
            } 
        }

    }

    [System.Serializable]
    public class MaterialTarget
    {
        public Renderer Renderer;
        public int MaterialIndex;
    }
}
