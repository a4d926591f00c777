/*
 * A write-only property sets the label to prefix, value and suffix joined; for example, prefix
 * "x", value "100" and an empty suffix give "x100".
 */
using TMPro;
using UnityEngine;

namespace Game.Scripts.UI.Elements
{
    public class ShopContentElement : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI _contentText;
        [SerializeField] private string _prefix;
        [SerializeField] private string _suffix;

        public string ContentText
        {
            set => _contentText.text = _prefix + value + _suffix;
        }
    }
}
