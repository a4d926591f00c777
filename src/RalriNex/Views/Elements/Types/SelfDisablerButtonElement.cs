/*
 * Turns off the referenced Unity UI Button's interactable flag when OnClick runs, so the button
 * can be pressed only once until something else re-enables it.
 */
using UnityEngine;
using RalriNex.Views.Elements;
using UnityEngine.UI;

namespace RalriNex.Views.Elements.Types
{
    public class SelfDisablerButtonElement : MonoBehaviour
    {
        [SerializeField] protected Button _button = null;

        public virtual void OnClick()
        {
            _button.interactable = false;
        }
    }
}
