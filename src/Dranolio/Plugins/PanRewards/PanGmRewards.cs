/*
 * Turns a server JSON array of rewards into a RewardCollectionDTO by wrapping it under the
 * "rewards" key, which matches the collection's serialized field, then passes the collection to
 * PanRewardsController.AddRewards.
 */
namespace Dranolio.Plugins.PanRewards
{
	using Dranolio.Plugins.Utility;
	using Controllers;
	using Models;
	using UnityEngine;

	/// <summary>
	/// Used to simplify reward system with ease of use.
	/// </summary>
	public class PanGmRewards
	{
		public void PushRewardData(string rewardsData)
		{
			var collection = GetRewardsCollection(rewardsData);

			PanRewardsController.AddRewards(collection);
		}

		private RewardCollectionDTO GetRewardsCollection(string rewardsData)
		{
			var validJson = PanJsonUtility.WrapAsObject("rewards", rewardsData);
			return JsonUtility.FromJson<RewardCollectionDTO>(validJson);
		}
	}
}
