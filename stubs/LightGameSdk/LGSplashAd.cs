// Stand-in for the LightGame SDK (ByteDance.Union): plain, answers on the frame loop; see LightGameStandIn.
namespace ByteDance.Union
{
    public class LGSplashAd
    {
        internal LGSplashAd(string codeId)
        {
            CodeId = codeId;
        }

        internal string CodeId { get; }

        internal bool Shown { get; set; }
    }
}
