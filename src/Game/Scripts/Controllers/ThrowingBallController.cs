/*
 * Turns press, drag and release input into aiming and throwing the current ball. A press shows the
 * aiming arrow. While the arrow is shown, LateUpdate turns the pointer's direction from the screen
 * centre into an aim vector, points the arrow and previews the throw. Releasing hides the arrow
 * and throws along the last aim. BallSortingController.InputStateChanged switches all of this on
 * or off through _takeInput.
 */
using Game.Scripts.Behaviours;
using Game.Scripts.Models;
using UnityEngine;

namespace Game.Scripts.Controllers
{
    public class ThrowingBallController : MonoBehaviour
    {
        private PlayerInput _playerInput;
        private ThrowingBallBehaviour _throwingBallBehaviour;
        [SerializeField] private Vector3 _input;
        [SerializeField] private GameObject _arrowContainer;

        void Awake()
        {
            _playerInput = new PlayerInput();
            _playerInput.Player.Press.performed += PressPerformed;
            _playerInput.Player.Press.canceled += PressCanceled;

            _playerInput.Enable();

            _throwingBallBehaviour = GetComponent<ThrowingBallBehaviour>();
            BallSortingController.InputStateChanged += OnInputStateChanged;
        }

        private void OnDestroy()
        {
            BallSortingController.InputStateChanged -= OnInputStateChanged;
            _playerInput.Player.Press.performed -= PressPerformed;
            _playerInput.Player.Press.canceled -= PressCanceled;

            _playerInput.Disable();
            // The input action asset is created in Awake and owned here, so it is disabled and
            // disposed with this object.
            _playerInput.Dispose();
        }

        void LateUpdate()
        {
            if (!_takeInput)
                return;

            if (!_arrowContainer.activeSelf)
                return;

            Vector3 mousePos = Input.mousePosition;
            // Only the direction of the pointer from the screen centre matters. Example: a pointer
            // straight right of centre gives (1, 0), so the aim is +X and the arrow faces -X.
            mousePos.x -= Screen.width / 2f;
            mousePos.y -= Screen.height / 2f;
            mousePos = mousePos.normalized;

            _input = Vector3.right * mousePos.x + Vector3.forward * mousePos.y;
            _arrowContainer.transform.forward = -_input;

            // Bombs are aimed with the arrow but skip the trajectory preview.
            if (ThrowingBallBehaviour.CurrentBall.ballType == Enums.EBallType.Bomb)
                return;

            _throwingBallBehaviour.Simulate(_input);
        }

        private bool _takeInput = true;

        void PressPerformed(UnityEngine.InputSystem.InputAction.CallbackContext context)
        {
            if (!_takeInput)
                return;

            _arrowContainer.SetActive(true);
        }

        void PressCanceled(UnityEngine.InputSystem.InputAction.CallbackContext context)
        {
            if (!_takeInput)
                return;

            _arrowContainer.SetActive(false);
            // Throws with the aim from the last LateUpdate, then clears it so a stale aim is not
            // reused.
            _throwingBallBehaviour.Throw(_input);
            _input = Vector3.zero;
        }

        private void OnInputStateChanged(bool takeInput)
        {
            _takeInput = takeInput;
            // Hiding the arrow when input is turned off mid-press stops aiming; the release is
            // also ignored, so no throw happens.
            if (!takeInput && _arrowContainer.activeSelf)
            {
                _arrowContainer.SetActive(false);
            }
        }
    }
}
