/*
 * Builds a half-transparent black overlay image as a child of an image, copying its sprite, fill
 * type, current size and aspect setting. The new object is tagged "ImageMask", so that tag must
 * exist in the project's tag list.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RalriNex.Extensions
{
    public static class ImageExtensions
    {
        public static Image CreateMask(this Image image)
        {
            var maskObject = new GameObject(image.gameObject.name + "Mask", typeof(Image));

            var mask = maskObject.GetComponent<Image>();
            mask.gameObject.tag = "ImageMask";
            mask.type = image.type;
            // Assigning transform.parent keeps the world pose, so position and scale are reset
            // below to place the overlay on the source with unit scale.
            mask.transform.parent = image.transform;

            mask.color = new Color(0, 0, 0, .5f);
            mask.sprite = image.sprite;
            // Copies the source's size at this moment, so later resizes of the source are not
            // followed.
            mask.rectTransform.sizeDelta = new Vector2(image.rectTransform.rect.width, image.rectTransform.rect.height);
            mask.transform.localPosition = Vector3.zero;
            mask.transform.localScale = Vector3.one;

            mask.preserveAspect = image.preserveAspect;

            return mask;
        }
    }
}
