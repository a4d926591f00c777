/*
 * Stored form of one reward: its source type, its source id and the custom reward as a JSON
 * string. These are kept in private serialized fields whose names JsonUtility uses as keys.
 */
namespace Dranolio.Plugins.PanRewards.Models
{
	using UnityEngine;
	
	/// <summary>
	/// Flat model for holding single atomic reward data.
	/// 
	/// Each reward could have different source types, therefore inner
	/// reward data is serialized as string instead of preassigned fields.
	/// </summary>
	[System.Serializable]
	public struct RewardDTO
	{
		[SerializeField] private int sourceType;
		[SerializeField] private int sourceId;
		[SerializeField] private string reward;

		public int SourceType => sourceType;
		public int SourceId => sourceId;
		public string Reward => reward;
		
		public RewardDTO(int sourceType, int sourceId, string reward)
		{
			this.sourceType = sourceType;
			this.sourceId = sourceId;
			this.reward = reward;
		}

		public string GetId()
		{
			// Yields "type:id"; for example, source type 1 and id 42 give "1:42".
			// RewardModel.GetId builds the same format, which is how claims match stored DTOs.
			return string.Join(":", sourceType, sourceId);
		}

		public override string ToString()
		{
			return JsonUtility.ToJson(this);
		}
	}
}
