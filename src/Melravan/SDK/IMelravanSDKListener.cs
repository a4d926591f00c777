/*
 * Two-method listener interface for an SDK's init and destroy callbacks.
 */
using UnityEngine;

namespace Melravan.SDK
{
    public interface IMelravanSDKListener {
        void OnInit();
        void OnDestroy();
    }
}
