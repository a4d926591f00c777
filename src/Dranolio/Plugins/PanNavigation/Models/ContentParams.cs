/*
 * Names the content definition to open by its type key, and carries optional open and close
 * callbacks.
 */
using System;

namespace Dranolio.Plugins.PanNavigation.Models
{
    public class ContentParams
    {
        public string ContentType { get; set; }

        public Action<bool> CloseCallback { get; set; }
        public Action OpenCallback { get; set; }

        public ContentParams()
        {

        }
        public ContentParams(string contentType)
        {
            ContentType = contentType;
        }
    }
}
