// The moneytype field of the money-flow event: 0 is the soft currency, coins (as ShopController sends).
public enum MoneyFlowCurrencyType
{
    SOFT = 0
}
