/*
 * UIElement with no added members; it gives image containers their own component type.
 */
using UnityEngine;
using UnityEngine.UI;
using RalriNex.Behaviours.UI;

namespace RalriNex.Views.Elements
{
    public class ImageElement : UIElement
    {
    }
}
