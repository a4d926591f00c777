/*
 * Holds a soft reward amount in a serialized private field.
 */
namespace Dranolio.Plugins.PanLeaderboard.Models
{
	using UnityEngine;

	public struct TotalReward
	{
		[SerializeField] private int soft;

		public int Soft => soft;
	}
}
