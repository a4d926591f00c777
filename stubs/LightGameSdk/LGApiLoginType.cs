// Stand-in for the LightGame SDK (ByteDance.Union): plain, answers on the frame loop; see LightGameStandIn.
namespace ByteDance.Union
{
    public enum LGApiLoginType
    {
        Visitor,
        SwitchAccount,
        BindAccount
    }
}
