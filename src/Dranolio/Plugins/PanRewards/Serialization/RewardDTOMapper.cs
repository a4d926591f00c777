/*
 * Converts between stored reward DTOs and reward models. The forward mapper keeps the source type
 * and id and builds the custom reward with the mapper registered in PanTypeMapper for RewardDTO to
 * CustomRewardBase. The reverse mapper writes the custom reward as JSON into the DTO's reward
 * string.
 */
namespace Dranolio.Plugins.PanRewards.Serialization
{
	using Dranolio.Plugins.Utility.Serialization;
	using Models;
	using UnityEngine;

	public sealed class RewardDTOMapper : ObjectMapper<RewardDTO, RewardModel>
	{
		public override RewardModel Map(RewardDTO source)
		{
			Debug.Log("source : " + source);
			Debug.Log("source.SourceType : " + source.SourceType);
			Debug.Log("source.SourceId : " + source.SourceId);
			
			return new RewardModel(
				source.SourceType,
				source.SourceId,
				PanTypeMapper
					.GetMapper<RewardDTO, CustomRewardBase>()
					.Map(source)
			);
		}
	}

	public sealed class RewardDTOReverseMapper : ObjectMapper<RewardModel, RewardDTO>
	{
		public override RewardDTO Map(RewardModel source)
		{
			return new RewardDTO(
				source.SourceType,
				source.SourceId,
				JsonUtility.ToJson(source.CustomReward)
			);
		}
	}
}
