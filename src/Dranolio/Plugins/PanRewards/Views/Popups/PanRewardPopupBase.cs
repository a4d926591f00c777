/*
 * Shows one reward in a popup and claims it when the popup closes. Opening calls InitializePopup,
 * which enables the claim button, sets the title and message, and activates one element for each
 * reward key that has an entry in _elements, recording each in _activeViews. Closing, directly or
 * through ConfirmAndClose, runs the base Close and then DisposePopup. DisposePopup disables the
 * button, claims the stored reward by id through PanRewardsController and hides the activated
 * elements.
 */
namespace Dranolio.Plugins.PanRewards.Views.Popups
{
	using System.Collections.Generic;
	using PanNavigation.Models;
	using Controllers;
	using Elements;
	using Models;
	using UnityEngine;
	using UnityEngine.UI;
	using TMPro;

	/// <summary>
	/// Simple reward popup, implemented as a base class for user-specific implementations.
	/// </summary>
	public abstract class PanRewardPopupBase : PopupView
	{
		[SerializeField] private TextMeshProUGUI _titleText;
		[SerializeField] private TextMeshProUGUI _messageText;
		[SerializeField] private RewardViewElementDictionary _elements;
		
		[SerializeField] private Button _claimButton;
		
		private List<GameObject> _activeViews;
		private RewardModel _currentReward;

		public virtual void ConfirmAndClose() => Close();

		protected override void Close()
		{
			base.Close();
			DisposePopup();
		}

		protected virtual void InitializePopup(PanRewardPopupParams parameters)
		{
			_claimButton.interactable = true;
			_activeViews = new List<GameObject>();
			_currentReward = parameters.Reward;
			
			_titleText.text = GetTitleText(parameters);
			_messageText.text = GetMessageText(parameters);
			
			// Keys from Enumerate that have no entry in _elements are skipped, so such a reward is
			// still claimed on close without ever being shown.
			foreach (var (key, reward) in parameters.Reward.CustomReward.Enumerate())
			{
				if (!_elements.TryGetValue(key, out var element))
				{
					continue;
				}
				
				InitializeRewardView(reward, element);
			}
		}

		protected virtual void InitializeRewardView(float reward, PanRewardElement element)
		{
			element.Initialize(GetRewardFormatted(reward));
			element.gameObject.SetActive(true);
			_activeViews.Add(element.gameObject);
		}

		protected virtual void DisposeRewardViews()
		{
			foreach (var view in _activeViews)
			{
				view.SetActive(false);
			}
		}

		protected virtual string GetTitleText(PanRewardPopupParams parameters) => "Congratulations";
		
		protected virtual string GetMessageText(PanRewardPopupParams parameters) => "You earned the following...";

		protected virtual string GetRewardFormatted(float reward) => reward.ToString();
		
		protected virtual string GetRewardFormatted(int reward) => reward.ToString();

		private void DisposePopup()
		{
			_claimButton.interactable = false;
			// _currentReward is cleared right after the claim, so a second Close does not claim
			// the same id again.
			if (_currentReward != null)
			{
				PanRewardsController.ClaimReward(_currentReward.GetId());	
			}
			_currentReward = null;
			DisposeRewardViews();
		}
	}
}
