/*
 * Same behaviour as GameOverPanel, under its own panel type.
 */
namespace Game.Scripts.UI.Panels
{
    public class DefeatPanel : GameOverPanel
    {
    }
}
