// The addorreduce field of the money-flow event: 1 adds money (ShopController sends 0 when coins are spent).
public enum MoneyFlowType
{
    SOURCE = 1
}
