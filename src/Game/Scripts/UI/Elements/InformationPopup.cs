/*
 * Fills an information popup before it opens: the popup type picks an image and a message from two
 * serialized lists, and the parameters set whether the player may close it.
 */
using System;
using System.Collections.Generic;
using Game.Scripts.Models.NavParams;
using Dranolio.Plugins.PanNavigation.Models;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Scripts.UI.Elements
{
    public class InformationPopup : PopupView
    {
        [SerializeField] private TMP_Text _informationText;
        [SerializeField] private Image _informationImage;
        [SerializeField] private List<InformationImagesDictionary> _informationImages;
        [SerializeField] private List<InformationMessagesDictionary> _informationMessages;
        private bool _canPlayerClose;

        /// <summary>
        /// Parameters of any other type skip this setup and only open the base popup, so the
        /// previous image, text and close flag stay in place.
        /// </summary>
        protected override void Open(PopupParams popupParams)
        {
            if (popupParams is InformationPopupParams parameters)
            {
                _informationImage.sprite = _informationImages.Find(x => x.Type == parameters.Type).Sprite;
                _informationText.text = _informationMessages.Find(x => x.Type == parameters.Type).Message;
                _canPlayerClose = parameters.CanBeClosed;
            }
            
            base.Open(popupParams);
        }

        protected override void Close()
        {
            base.Close();
        }
    }
    
}
