/*
 * MonoBehaviour with no fields or methods, serving as the base type for subscription components.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.UI;
using RalriNex.Behaviours.UI;

namespace RalriNex.Views.Elements.Types
{
    public class SubscriptionElement : MonoBehaviour
    {
    }
}
