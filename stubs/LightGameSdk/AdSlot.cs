// Stand-in for the LightGame SDK (ByteDance.Union): plain, answers on the frame loop; see LightGameStandIn.
namespace ByteDance.Union
{
    public class AdSlot
    {
        internal string CodeId { get; private set; }

        internal bool SupportDeepLink { get; private set; }

        internal int Width { get; private set; }

        internal int Height { get; private set; }

        public class Builder
        {
            private readonly AdSlot _slot = new AdSlot();

            public Builder SetCodeId(string codeId)
            {
                _slot.CodeId = codeId;
                return this;
            }

            public Builder SetSupportDeepLink(bool support)
            {
                _slot.SupportDeepLink = support;
                return this;
            }

            public Builder SetImageAcceptedSize(int width, int height)
            {
                _slot.Width = width;
                _slot.Height = height;
                return this;
            }

            public AdSlot Build()
            {
                return _slot;
            }
        }
    }
}
