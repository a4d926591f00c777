/*
 * Holds the reward array parsed from server JSON. The array field's name must match the "rewards"
 * key, and a collection made by the constructor enumerates as empty rather than null.
 */
namespace Dranolio.Plugins.PanRewards.Models
{
	using System.Collections.Generic;
	using UnityEngine;
	
	/// <summary>
	/// Flat model for holding collection of rewards. Could be deserialized.
	/// </summary>
	public class RewardCollectionDTO
	{
		[SerializeField] private RewardDTO[] rewards;
		
		public IEnumerable<RewardDTO> Rewards => rewards;

		public RewardCollectionDTO()
		{
			rewards = new RewardDTO[0];
		}
	}
}
