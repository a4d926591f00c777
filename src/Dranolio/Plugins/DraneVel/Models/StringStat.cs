namespace Dranolio.Plugins.DraneVel.Models
{
	using System;
	using CodeStage.AntiCheat.ObscuredTypes;

	/// <summary>
	/// Constant names do not always equal their values: IsFirstSession stores under "FirstSession"
	/// and IsAdsActive under "Ads". The value is the stored key, so changing it means data saved
	/// under the old key is no longer found by it.
	/// </summary>
	public class StatKeys
	{
		public const string IsVip                        = "IsVip";
		public const string IsFirstSession               = "FirstSession";
		public const string IsAdsActive                  = "Ads";
		public const string InitialLaunchTime            = "InitialLaunchTime";
		public const string SubscriptionEndDate          = "SubsEndDate";
		public const string LastActiveAt                 = "LastActiveAt";
		public const string TotalPlayCount               = "TotalPlayCount";
		public const string TotalInterstitialCount       = "TotalInterstitialCount";
		public const string AdjustIdUpdated              = "AdjustIdUpdated";
		public const string AbTestForMansionMetaUpdated  = "AbTestForMansionMetaUpdated";
		public const string GameStart                    = "GameStart";
		public const string PushRegistered               = "PushRegistered";
		public const string PushSubscribed               = "PushSubscribed";
		public const string PushAsked                    = "PushAsked";
		public const string PushToken                    = "PushToken";
		public const string OneSignalId                  = "OneSignalId";
		public const string PushTokenSent                = "PushTokenSent";
		public const string UnclaimedRewards             = "UnclaimedRewards";
		public const string ReceiptPrefKey               = "Receipt";
		public const string AdjustIdKey                  = "AdjustId";
		public const string RateUsGiftExpireKey          = "RateUsGift";
		public const string AbTestId                     = "AbTestId";
		public const string AbTestGroup                  = "AbTestGroup";
		public const string RateUsShown                  = "RateUsShown";
		public const string Vibration                    = "Vibration";
	}

	public class StringStat : BaseStat
	{
		public ObscuredString Current { get; protected set; }

		public StringStat(string current)
		{
			Current = current;
		}

		public virtual void Reconstruct(string value)
		{
		}

		public override T Get<T>()
		{
			ValidateType(typeof(T));
			// Convert.ChangeType parses the string, so Get<int> on "42" returns 42, and text that
			// cannot be parsed throws FormatException.
			return (T)Convert.ChangeType((string)Current, typeof(T));
		}

		public override bool Set<T>(T value)
		{
			ValidateType(typeof(T));
			var stringValue = Convert.ToString(value);
			
			// If the string form is unchanged, the method returns false and base.Set is not
			// reached; for example, setting 5 when Current is "5" returns false.
			if (stringValue == Current)
				return false;
			
			Current = stringValue;
			return base.Set(stringValue);
		}

		public override Type GetStatType()
		{
			return typeof(string);
		}
	}
}
