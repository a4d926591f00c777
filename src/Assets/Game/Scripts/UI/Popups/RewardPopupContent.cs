namespace Assets.Game.Scripts.UI.Popups
{
    public class RewardPopupContent
    {
        public string Title;
        public string Message;

        public RewardPopupContent(string title, string message)
        {
            Title = title;
            Message = message;
        }
    }
}
