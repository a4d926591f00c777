// Stand-in for the LightGame SDK (ByteDance.Union): plain, answers on the frame loop; see LightGameStandIn.
namespace ByteDance.Union
{
    public class LightGameConfig
    {
        public enum LoginMode
        {
            None = 0,
            Visitor = 1,
            Platform = 2
        }

        internal string AppId;
        internal string AppName;
        internal string Channel;
        internal PrivacyTime PrivacyUpdated;
        internal PrivacyTime PrivacyValid;
        internal LoginMode Mode;

        public class Builder
        {
            private readonly LightGameConfig _config = new LightGameConfig();

            public Builder AppID(string appId)
            {
                _config.AppId = appId;
                return this;
            }

            public Builder AppName(string appName)
            {
                _config.AppName = appName;
                return this;
            }

            /// <summary>
            /// The stub drops this, as it drops the address, debug, one-key login, float ball, logo
            /// and nickname settings below; the SDK's builder keeps them in its config.
            /// </summary>
            public Builder AppCompanyName(string companyName)
            {
                return this;
            }

            public Builder AppPrivacyTime(PrivacyTime updated, PrivacyTime valid)
            {
                _config.PrivacyUpdated = updated;
                _config.PrivacyValid = valid;
                return this;
            }

            public Builder AppCompanyRegisterAddress(string address)
            {
                return this;
            }

            public Builder Channel(string channel)
            {
                _config.Channel = channel;
                return this;
            }

            public Builder Debug(bool isDebug)
            {
                return this;
            }

            public Builder LoginMode(LightGameConfig.LoginMode mode)
            {
                _config.Mode = mode;
                return this;
            }

            public Builder OneKeyLogin(LGOneKeyLoginConfig oneKeyLogin)
            {
                return this;
            }

            public Builder EnableFloatBall(bool enable)
            {
                return this;
            }

            public Builder ShowDefaultLogo(bool show)
            {
                return this;
            }

            public Builder RequestNickSystem(bool request)
            {
                return this;
            }

            public LightGameConfig Build()
            {
                return _config;
            }
        }
    }
}
