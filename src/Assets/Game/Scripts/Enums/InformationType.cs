namespace Assets.Game.Scripts.Enums
{
    // Kinds of message the InformationPopup shows; its images and texts are keyed by it in the inspector.
    public enum InformationType
    {
    }
}
