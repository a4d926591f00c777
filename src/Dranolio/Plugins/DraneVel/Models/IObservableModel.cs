namespace Dranolio.Plugins.DraneVel.Models
{
    /// <summary>
    /// A stat model that PlayerStats keeps as a JSON string.
    /// </summary>
    public interface IObservableModel
    {
    }
}
