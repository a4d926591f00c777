/*
 * Keeps the scene camera in step with the chosen perspective and the screen size. On awake it
 * rebuilds the camera's render texture at screen resolution. Each time a level is instantiated and
 * game data has loaded, it applies the configured 3D or flat mode. Listeners receive
 * OnCameraPerspectiveChanged with the new mode and RenderTextureAdjust with each replacement
 * texture.
 */
using System;
using Cinemachine;
using Game.Scripts.Behaviours;
using Game.Scripts.Controllers;
using Game.Scripts.Models;
using Assets.CalreTroPackages.RocketUtils.Runtime;
using UnityEngine;

namespace Assets.Game.Scripts.WindowsBuild
{
    public class MainCameraController : SingletonBehaviour<MainCameraController>
    {
        [SerializeField] private Camera _camera;
        [SerializeField] private CinemachineVirtualCamera _3DVcam;
        [SerializeField] private CinemachineVirtualCamera _2DVcam;


        private bool toggleTo2DCam;
        private RenderTexture _cameraRenderTexture;

        public event Action<bool> OnCameraPerspectiveChanged;
        public event Action<RenderTexture> RenderTextureAdjust;

        protected override void OnAwake()
        {
            LevelBehaviour.Instantiated += AdjustCamPos;

            AdjustRenderTexture(Screen.width, Screen.height);
            AssignCamera();
        }


        private void OnDestroy()
        {
            LevelBehaviour.Instantiated -= AdjustCamPos;
            RenderTexture.ReleaseTemporary(_cameraRenderTexture);
        }

        private void AssignCamera()
        {
            if (!_camera)
                _camera = Camera.main;
        }

        private void AdjustRenderTexture(int width, int height)
        {
            // Reads the Camera on this object rather than _camera, so the texture can be swapped
            // before AssignCamera runs.
            var camera = GetComponent<Camera>();
            _cameraRenderTexture = camera.targetTexture;

            // A camera that draws straight to the screen has no texture, so nothing is rebuilt and
            // RenderTextureAdjust is not raised.
            if (!_cameraRenderTexture)
            {
                return;
            }

            _cameraRenderTexture.Release();
            _cameraRenderTexture = RenderTexture.GetTemporary(width, height, 24, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Linear);
            camera.targetTexture = _cameraRenderTexture;
            // The aspect follows the new size so the image is not stretched; for example, 1920 by
            // 1080 gives 1.777.
            camera.aspect = (float)width / height;

            RenderTextureAdjust?.Invoke(_cameraRenderTexture);
        }

        private void AdjustCamPos(LevelBehaviour levelBehaviour)
        {
            GameController.Instance.DoAfterDataLoaded(delegate { ToggleCamera(GameConfig.Instance.CameraIn3D); });
        }

        public void ToggleCamera(bool isCameraIn3D)
        {
            // Flat mode uses an orthographic projection, and exactly one of the two virtual
            // cameras is left active.
            _camera.orthographic = !isCameraIn3D;
            _3DVcam.gameObject.SetActive(isCameraIn3D);
            _2DVcam.gameObject.SetActive(!isCameraIn3D);
            
            OnCameraPerspectiveChanged?.Invoke(isCameraIn3D);
        }
        
        private void OnResolutionChanged(int width, int height)
        {
            AdjustRenderTexture(width, height);
        }
    }
}
