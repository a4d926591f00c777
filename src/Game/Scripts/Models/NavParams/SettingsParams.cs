/*
 * Hands a settings popup the ProfileController and the privacy URL. The caller supplies the
 * content type, which goes straight to the base.
 */
using Game.Scripts.Controllers;
using Dranolio.Plugins.PanNavigation.Models;

namespace Game.Scripts.Models.NavParams
{
    public class SettingsParams : PopupParams
    {
        public ProfileController controller;
        public string privacyUrl;

        public SettingsParams(ProfileController controller, string privacyUrl, string contentType) : base(contentType)
        {
            this.controller = controller;
            this.privacyUrl = privacyUrl;
        }
    }
}
