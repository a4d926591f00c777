/*
 * Popup parameters with navigation type, sort order, an optional custom opening animation, and
 * force-show and background flags. Equality and hashing depend only on ContentType.
 */
using System;
using UnityEngine;

namespace Dranolio.Plugins.PanNavigation.Models
{
    public class PopupParams : ContentParams, IEquatable<PopupParams>
    {
        public NavigationType NavigationType { get; set; }
        public int SortingOrder { get; set; }
        /// <summary>
        /// Receives the popup's GameObject and a completion callback. PopupView uses that callback
        /// to run OnOpened and show the close button.
        /// </summary>
        public Action<GameObject, Action> CustomOpeningAnimation;

        public bool ForceShow;

        public bool ShowBackgroundImage;

        public PopupParams(string contentType, NavigationType navigationType = NavigationType.Queue, Action<GameObject, Action> customOpeningAnimation = null, bool forceShow = false, bool showBackgroundImage = true)
        {
            ForceShow = forceShow;
            ContentType = contentType;
            NavigationType = navigationType;
            CustomOpeningAnimation = customOpeningAnimation;
            ShowBackgroundImage = showBackgroundImage;
        }

        /// <summary>
        /// Two params with the same content type are equal whatever their other settings, for
        /// example in List.Contains or a HashSet.
        /// </summary>
        public bool Equals(PopupParams other)
        {
            if (other == null) return false;
            if (this == other) return true;
            return ContentType == other.ContentType;
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The object overload also requires identical runtime types before it compares content
            // types.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((PopupParams)obj);
        }

        public override int GetHashCode()
        {
            // Throws NullReferenceException when ContentType is null.
            return ContentType.GetHashCode();
        }
    }

}
