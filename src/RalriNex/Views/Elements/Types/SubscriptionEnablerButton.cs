/*
 * Abstract specialisation of SubscriptionElement that adds no members of its own.
 */
using UnityEngine;

namespace RalriNex.Views.Elements.Types
{
    public abstract class SubscriptionEnablerButton : SubscriptionElement
    {
    }
}
