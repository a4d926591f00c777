// Stand-in for the LightGame SDK (ByteDance.Union): plain, answers on the frame loop; see LightGameStandIn.
namespace ByteDance.Union
{
    public interface ILGSdkInitCallback
    {
        void OnInitSuccess();

        void OniOSSdkInitSuccess(string deviceID, string installID, string ssID, string userUniqueID);
    }
}
