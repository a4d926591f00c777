/*
 * Moves and rescales the background, its light and the ball shadow when the main camera switches
 * between 2D and 3D. While enabled it listens to the camera controller's perspective event. Each
 * change is applied as a fixed delta, and the last applied mode is stored so a repeated event with
 * the same mode changes nothing.
 */
using System;
using Assets.Game.Scripts.WindowsBuild;
using Assets.CalreTroPackages.RocketUtils.Runtime;
using UnityEngine;

namespace Game.Scripts.Controllers
{
    public class BackgroundController: MonoBehaviour
    {
        [SerializeField] private GameObject _entireBackground;
        [SerializeField] private GameObject _backgroundLight;
        [SerializeField] private GameObject _ballShadow;
        private readonly Vector3 _background3dPositionDiff = new Vector3(0, 0, 0.56f);
        private Material _temp;
        private bool _isIn3D;

        private void OnEnable()
        {
            SingletonBehaviour<MainCameraController>.Instance.OnCameraPerspectiveChanged += TogglePosition;
        }

        private void OnDisable()
        {
            if (SingletonBehaviour<MainCameraController>.Instance != null)
            {
                SingletonBehaviour<MainCameraController>.Instance.OnCameraPerspectiveChanged -= TogglePosition;
            }
        }

        private void TogglePosition(bool isCameraIn3D)
        {
            // Applies the 3D offsets once when the camera turns to 3D and takes them back when it turns to 2D.
            var step = Convert.ToInt32(isCameraIn3D) - Convert.ToInt32(_isIn3D);
            // The step is 1 going from 2D to 3D, -1 going back and 0 when the mode repeats, so the
            // background's z moves by +0.56, by -0.56 or not at all.
            _isIn3D = isCameraIn3D;
            var position = _entireBackground.transform.position;
            position += step * _background3dPositionDiff;
            
            _backgroundLight.transform.localPosition +=step*new Vector3(0,0,-0.15f);
            _backgroundLight.transform.localScale += step*new Vector3(-0.04f, 0,-0.04f);
            _ballShadow.transform.localPosition += step*new Vector3(0, 0,-0.24f);
            _entireBackground.transform.position = position;
            _entireBackground.transform.localScale += step*new Vector3(0.22f, 0,0.22f);
        }
    }
}
