/*
 * Bit-flag purchase categories and zero-based shop item kinds.
 */
using System;

namespace Game.Scripts.Controllers
{
    [Flags]
    public enum PurchaseType
    {
        /// <summary>
        /// Flags start at bit 1, so NoAds | Bundle is 2 + 8 = 10.
        /// </summary>
        NoAds = 1 << 1,
        SpecialOffer = 1 << 2,
        Bundle = 1 << 3,
        CoinPack = 1 << 4,
    }

    [Serializable]
    public enum ShopItemType
    {
        Undo,
        PopOne,
        RainbowBall,
        Coin,
    }
}
