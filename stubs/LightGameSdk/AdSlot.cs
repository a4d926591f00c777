// Stand-in for the LightGame SDK (ByteDance.Union): plain, answers on the frame loop; see LightGameStandIn.
namespace ByteDance.Union
{
    public class AdSlot
    {
        internal string CodeId { get; private set; }

        public class Builder
        {
            private readonly AdSlot _slot = new AdSlot();

            public Builder SetCodeId(string codeId)
            {
                _slot.CodeId = codeId;
                return this;
            }

            /// <summary>
            /// The stub drops this and the image size, while the SDK builder keeps both.
            /// </summary>
            public Builder SetSupportDeepLink(bool support)
            {
                return this;
            }

            public Builder SetImageAcceptedSize(int width, int height)
            {
                return this;
            }

            public AdSlot Build()
            {
                return _slot;
            }
        }
    }
}
