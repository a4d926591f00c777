/*
 * Keeps a registry of content views keyed by content-type strings, grouped into named variations,
 * and tracks the one view that is active. A subclass passes parameters to Initialize, which picks
 * the view, records it as active and subscribes to its Opened and Closed events. Those handlers
 * forward Opened and Closed with the content type and clear the active state on close. Close here
 * only raises Closing and leaves the real closing to subclasses. CloseAndDo queues one action to
 * run after the active view has closed.
 */
using RocketCoroutine;
using RocketLog;
using RocketUtils.SerializableDictionary;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dranolio.Plugins.PanNavigation.Models
{
    public abstract class ContentManagerBase : MonoBehaviour
    {
        #region Private variables

        /// <summary>
        /// Both fields are set together by Initialize and cleared together when the view reports
        /// that it has closed. Null means nothing is active.
        /// </summary>
        [HideInInspector] public ContentParams ActiveParams;
        [HideInInspector] public ContentBase ActiveView;

        private readonly RocLog _log = new RocLog(nameof(ContentManagerBase), DebugLevels.Info);

        public event Action<string> Opening;
        public event Action<string> Opened;
        public event Action<string> Closing;
        public event Action<string> Closed;
        public event Action<string> ActiveViewChanged;


        /// <summary>
        /// Starts with an empty "Default" variation, which AddDefinition targets when no variation
        /// is given.
        /// </summary>
        [SerializeField]
        public UiVariationsDictionary Variations = new UiVariationsDictionary()
            {
            #region Defaults

            {"Default", new ContentDefinitionDictionary()}

            #endregion
            };

        /// <summary>
        /// The variation whose definitions Definitions returns.
        /// </summary>
        public string SelectedVariation = "Default";


        [Serializable]
        public class UiVariationsDictionary :
            SerializableDictionary<string, ContentDefinitionDictionary>
        {
        }

        [Serializable]
        public class ContentDefinitionDictionary : SerializableDictionary<string, ContentBase>
        {
        }


        #endregion Private variables

        #region Public getters & setters

        public ContentDefinitionDictionary Definitions
        {
            get
            {
                var key = SelectedVariation;
                if (string.IsNullOrEmpty(key))
                {
                    _log.Error(
                        "Selected variation string is null or empty. Fallback to Default.");
                    key = "Default";
                }
                else if (!Variations.ContainsKey(key))
                {
                    _log.Error($"Variation {key} definitions does not exist. Fallback to Default.");
                    key = "Default";
                }

                return Variations[key];
            }
        }

        #endregion

        #region Public function

        /// <summary>
        /// Returns the definition registered for the content type T.
        /// </summary>
        /// <typeparam name="T">Should inherit content base type</typeparam>
        /// <returns>The content definition</returns>
        public T GetDefinition<T>()
            where T : ContentBase
        {
            // Looks up the key by the exact runtime type recorded in Start, so T must be the
            // view's concrete class. A base class, or a definition added after Start, throws
            // KeyNotFoundException.
            return (T)Definitions[_typeDictionary[typeof(T)]];
        }

        #endregion Public getters & setters

        #region Unity functions

        protected virtual void Start()
        {
            // Runs once and maps each definition's concrete type to its key. Two definitions of
            // the same class make Dictionary.Add throw.
            foreach (var definition in Definitions)
            {
                _typeDictionary.Add(definition.Value.GetType(), definition.Key);

            }
        }

        #endregion Unity functions

        #region Public functions

        public void AddDefinition(string contentType, ContentBase content, string variation = "Default")
        {
            // Creates the variation on demand. Adding a content type that the variation already
            // holds throws from Add.
            if (!Variations.ContainsKey(variation))
            {
                _log.Warning($"Variation {variation} does not exist. Adding new.");
                Variations.Add(variation, new ContentDefinitionDictionary());
            }
            Variations[variation].Add(contentType, content);
        }

        #endregion Public getters & setters

        #region Private functions

        protected virtual ContentBase Initialize(ContentParams contentParams)
        {
            // Logs and returns null instead of throwing when the parameters or their definition
            // are missing, so callers must check the result.
            if (contentParams == null)
            {
                _log.Error("Content Params could NOT be found!");
                return null;
            }

            if (!Definitions.ContainsKey(contentParams.ContentType))
            {
                _log.Error("Content Definition could NOT be found!");
                return null;
            }

            // Opening fires before the active fields change, so its handlers still see the
            // previous values.
            Opening?.Invoke(contentParams.ContentType);

            ActiveParams = contentParams;
            ActiveView = Definitions[contentParams.ContentType];

            ActiveViewChanged?.Invoke(contentParams.ContentType);

            // ContentOpened removes the Opened subscription and ContentClosed removes the Closed
            // one, so each Initialize produces at most one of each.
            ActiveView.Opened += ContentOpened;
            ActiveView.Closed += ContentClosed;

            return ActiveView;
        }

        public virtual void Close()
        {
            if (Closing != null && ActiveView != null)
                Closing.Invoke(ActiveView.ContentType);
        }

        public void CloseAndDo(Action onClosed)
        {
            // With nothing active, the action runs at once, synchronously.
            if (ActiveView == null)
            {
                onClosed?.Invoke();
                return;
            }

            // Only one pending action is kept. A second CloseAndDo before the close finishes
            // replaces the first action.
            if (onClosed != null)
            {
                _doAfterCloseAction = onClosed;
            }

            Closed += OnPreviousContentClosed;

            Close();
        }

        private Action _doAfterCloseAction;

        private void OnPreviousContentClosed(string closedContentType)
        {
            Closed -= OnPreviousContentClosed;

            // The action is handed to CoroutineController.DoAfterFixedUpdate instead of running
            // inside the Closed event. It is cleared after it runs, so it fires once.
            CoroutineController.DoAfterFixedUpdate(() =>
            {
                if (_doAfterCloseAction != null)
                {
                    _doAfterCloseAction.Invoke();
                    _doAfterCloseAction = null;
                }
            });
        }

        protected virtual void ContentOpened()
        {
            if (ActiveView == null)
            {
                _log.Error("ActiveView is NULL!");
                return;
            }

            ActiveView.Opened -= ContentOpened;

            Opened?.Invoke(ActiveParams.ContentType);

            _log.Info("Content Opened: " + ActiveParams.ContentType);
        }

        protected virtual void ContentClosed(bool isSuccess)
        {
            if (ActiveView == null)
            {
                _log.Error("ActiveView is NULL!");
                return;
            }

            // Read before the fields are cleared, because Closed handlers receive this type after
            // ActiveParams is already null.
            string contentType = ActiveParams.ContentType;

            ActiveView.Closed -= ContentClosed;

            ActiveView = null;
            ActiveParams = null;

            Closed?.Invoke(contentType);
        }

        /// <summary>
        /// Returnes if the currently active content is the passed content or not
        /// </summary>
        /// <param name="contentType"></param>
        /// <returns> true if the same false other wise.</returns>
        public bool CompareActiveContentType(string contentType)
        {
            if (ActiveView == null) return false;
            return ActiveView.ContentType == contentType;
        }

        #endregion

        private Dictionary<Type, string> _typeDictionary = new Dictionary<Type, string>();
    }
}
