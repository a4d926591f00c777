// Stand-in for the LightGame SDK (ByteDance.Union): plain, answers on the frame loop; see LightGameStandIn.
using System;

namespace ByteDance.Union
{
    public static class LGLogManager
    {
        public static string GetDid()
        {
            return LightGameStandIn.StoredId("did");
        }

        public static string GetIid()
        {
            return LightGameStandIn.StoredId("iid");
        }

        public static string GetSsid()
        {
            return LightGameStandIn.StoredId("ssid");
        }

        public static string GetUserUniqueID()
        {
            return LightGameStandIn.StoredId("openid");
        }

        public static void OnEventV3(string name, string json)
        {
            Console.Error.WriteLine($"[LG event] {name} {json}");
        }

        /// <summary>
        /// Always the default here; the SDK returns the configured value when one is set.
        /// </summary>
        public static string GetAbConfig(string key, string defaultValue)
        {
            return defaultValue;
        }
    }
}
