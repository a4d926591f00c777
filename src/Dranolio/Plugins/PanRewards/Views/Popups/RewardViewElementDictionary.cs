/*
 * Inspector-editable map from a reward key, as returned by Enumerate, to the element that shows
 * its amount.
 */
namespace Dranolio.Plugins.PanRewards.Views.Popups
{
	using RocketUtils.SerializableDictionary;
	using Elements;
    
	[System.Serializable]
	public class RewardViewElementDictionary : SerializableDictionary<string, PanRewardElement>
	{
        
	}
}
