// Stand-in for the LightGame SDK (ByteDance.Union): plain, answers on the frame loop; see LightGameStandIn.
using System.Collections.Generic;

namespace ByteDance.Union
{
    public class LGOneKeyLoginConfig
    {
        internal readonly Dictionary<string, KeyValuePair<string, string>> Carriers =
            new Dictionary<string, KeyValuePair<string, string>>();

        public LGOneKeyLoginConfig setCMSetting(string appId, string appSecret)
        {
            Carriers["CM"] = new KeyValuePair<string, string>(appId, appSecret);
            return this;
        }

        public LGOneKeyLoginConfig setCUSetting(string appId, string appSecret)
        {
            Carriers["CU"] = new KeyValuePair<string, string>(appId, appSecret);
            return this;
        }

        public LGOneKeyLoginConfig setCTSetting(string appId, string appSecret)
        {
            Carriers["CT"] = new KeyValuePair<string, string>(appId, appSecret);
            return this;
        }
    }
}
