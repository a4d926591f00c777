/*
 * Declares VictoryPanel, which adds no members and inherits everything from GameOverPanel.
 */
namespace Game.Scripts.UI.Panels
{
    public class VictoryPanel : GameOverPanel
    {
    }
}
