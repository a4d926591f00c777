/*
 * Holds a reward amount as text for display.
 */
namespace Dranolio.Plugins.PanRewards.Models
{
	public class RewardContentViewModel
	{
		public string Amount { get; set; }
	}
}
