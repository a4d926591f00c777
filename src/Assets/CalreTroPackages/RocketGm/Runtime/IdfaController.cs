using RocketLog;
using UnityEngine;

namespace Assets.CalreTroPackages.RocketGm.Runtime
{
    // Asks the player once per install, through the SDK, to allow ad tracking (IDFA); the answer is saved.
    public static class IdfaController
    {
        private const string StatusKey = "IdfaAuthorizationStatus";

        private static readonly RocLog Log = new RocLog(nameof(IdfaController), DebugLevels.Debug);
        private static bool _waiting;

        public static void TryToInitiateAuthorization()
        {
            TryToInitiateAuthorization(false, true);
        }

        public static void TryToInitiateAuthorization(bool askAgain, bool log)
        {
            if (_waiting || (!askAgain && PlayerPrefs.HasKey(StatusKey)))
            {
                return;
            }

            _waiting = true;
            if (log)
            {
                Log.Info("Asking for ad tracking authorization.");
            }

            MelravanSdkUtils.RequireIDFA(authorized =>
            {
                _waiting = false;
                PlayerPrefs.SetInt(StatusKey, authorized ? 1 : 0);
                if (log)
                {
                    Log.Info("Ad tracking authorization: " + (authorized ? "allowed" : "denied"));
                }
            });
        }
    }
}
