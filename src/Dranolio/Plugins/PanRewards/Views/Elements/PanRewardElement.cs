/*
 * Shows one reward's amount, passed in already formatted, in its TextMeshPro text field.
 */
namespace Dranolio.Plugins.PanRewards.Views.Elements
{
	using TMPro;
	using UnityEngine;

	public class PanRewardElement : MonoBehaviour
	{
		[SerializeField] private TextMeshProUGUI _amountText;

		public void Initialize(string rewardAmountText)
		{
			_amountText.text = rewardAmountText;
		}
	}
}
