namespace Dranolio.Plugins.PanRewards.Models
{
    using System.Collections.Generic;

    /// <summary>
    /// Used to hold game specific custom reward data. Best way of
    /// implementation is with serialization.
    /// </summary>
    public abstract class CustomRewardBase
    {
        /// <summary>
        /// Used for enumerating collected rewards for display purposes.
        /// </summary>
        public abstract IEnumerable<(string, float)> Enumerate();

        /// <summary>
        /// Used to compare if two reward sources are identical
        /// so they could be merged.
        /// </summary>
        public abstract string GetDescriptor();
        
        /// <summary>
        /// Used to check if the reward is valid for a user.
        /// </summary>
        public abstract bool Validate();

        /// <summary>
        /// Used to merge with a similar/identical reward source.
        /// </summary>
        public abstract void Merge(CustomRewardBase similarReward);
    }
}
