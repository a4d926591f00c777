// Input actions class as the Input System's code generator emits it for the asset: map "Player" with the
// Button action "Press" bound to <Pointer>/press.
using System;
using UnityEngine.InputSystem;

public class PlayerInput : IDisposable
{
    private readonly InputActionMap m_Player;
    private readonly InputAction m_Player_Press;

    public PlayerInput()
    {
        m_Player = new InputActionMap("Player");
        m_Player_Press = m_Player.AddAction("Press", InputActionType.Button, "<Pointer>/press");
    }

    public void Dispose()
    {
        m_Player.Dispose();
    }

    public void Enable()
    {
        m_Player.Enable();
    }

    public void Disable()
    {
        m_Player.Disable();
    }

    public PlayerActions Player => new PlayerActions(this);

    public struct PlayerActions
    {
        private PlayerInput m_Wrapper;

        public PlayerActions(PlayerInput wrapper)
        {
            m_Wrapper = wrapper;
        }

        public InputAction Press => m_Wrapper.m_Player_Press;
    }
}
