/*
 * Schedules popups. Register drops duplicates, decides a navigation type, stores the request in a
 * combined stack and queue, and starts OpenFromQueue, which waits for the gates and then shows one
 * popup at a time. The gates are BlockedByTutorial, ShouldOpenPopup and a per-panel blacklist;
 * when the blacklist blocks, the coroutine stops and starts again when a panel opens. Overlay-type
 * popups can open straight over the active popup, which is kept as the view below and made active
 * again when the top one closes. Each close refreshes the shared background and restarts the queue
 * after a fixed update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RocketLog;
using Sirenix.OdinInspector;
using Dranolio.Plugins.PanNavigation.Models;
using RocketCoroutine;
using RocketUtils.SerializableDictionary;
using UnityEngine;
using UnityEngine.UI;

namespace Dranolio.Plugins.PanNavigation
{
    public class PopupManager : ContentManagerBase
    {
        /// <summary>
        /// Global gate checked by ShouldOpen; PanelManager.ChangePanel sets it to false.
        /// </summary>
        public bool ShouldOpenPopup = true;
        /// <summary>
        /// Raised by every Register call that passes the duplicate check, before the popup is
        /// stored.
        /// </summary>
        public event Action IncomingPopupScreen;
        /// <summary>
        /// Raised when OpenFromQueue finds nothing waiting, which also happens after any close that
        /// leaves the store empty.
        /// </summary>
        public event Action AllPopupsClosed;
        protected readonly RocLog Log = new RocLog(nameof(PopupManager));
        
        [Header("References")]
        public RawImage BackgroundImage;
        
        /// <summary>
        /// Keyed by panel content type. While that panel is active, popups not in its list count as
        /// blacklisted; a panel with no entry blocks nothing.
        /// </summary>
        [Header("Blacklist- [Panel] [List<ExceptionPopup>]")]
        [SerializeField] private PanelBlackListDictionary _panelBlackListDictionary = new PanelBlackListDictionary();
        
        /// <summary>
        /// Popup types listed here are dropped by Register when the same type is already active or
        /// waiting.
        /// </summary>
        [Header("No Duplicate List")]
        [SerializeField] private ListContainer _noDuplicateList = new ListContainer();
        
        /// <summary>
        /// Wraps the list so it can be serialized as a dictionary value.
        /// </summary>
        [Serializable] public class ListContainer
        {
            public List<string> List = new List<string>();

            public ListContainer(params string[] values)
            {
                List.AddRange(values);
            }
        }
        
        [Serializable] public class PanelBlackListDictionary : SerializableDictionary<string, ListContainer> {}
        public PopupView ActivePopupView => ActiveView as PopupView;
        private Color _initialBackgroundColor;
        protected Camera MainCamera;
        protected Camera UiCamera;
        public Material BlurMaterial;
        public GameObject PopupRaycastBlocker;

        /// <summary>
        /// Combined store: Queue registrations are enqueued, Stack and fallback Overlay ones are
        /// pushed, and OpenFromQueue pops one per run.
        /// </summary>
        private StackQueue<PopupParams> _waitStackQueue;
        /// <summary>
        /// The popup and its params left open beneath an Overlay-type popup; null when nothing is
        /// kept below.
        /// </summary>
        private ContentParams _underParams;
        private ContentBase _underView;

        private RenderTexture _tempTexture;
        private IEnumerator _openFromQueueCoroutine;
        private int _parentOrder;

        /// <summary>
        /// Popups sort 5 above the parent canvas; for example, a canvas sorting order of 10 gives
        /// popups order 15.
        /// </summary>
        public int CurrentOrder => _parentOrder + 5;
        
        public bool IsQueueStackEmpty => _waitStackQueue.Count == 0;
        
        /// <summary>
        /// Second gate in ShouldOpen; while true, no queued popup opens.
        /// </summary>
        public bool BlockedByTutorial = false;

        /// <summary>
        /// Creates the store and saves the background colour before Start or any Register call can
        /// use them.
        /// </summary>
        protected void Awake()
        {
            _waitStackQueue = new StackQueue<PopupParams>();
            _initialBackgroundColor = BackgroundImage.color;
        }

        protected override void Start()
        {
            base.Start();
            // Needs a Canvas on the same GameObject to read its sorting order.
            _parentOrder = GetComponent<Canvas>().sortingOrder;
        }

        // Public Methods
        public void Register(string contentType, NavigationType navigationType = NavigationType.Stack, Action<GameObject, Action> customOpeningAnimation = null)
        {
            var popupParams = new PopupParams(contentType, navigationType, customOpeningAnimation);
            Register(popupParams);
        }
        
        public void Register(PopupParams popupToBeOpened)
        {
            Log.Debug("REGISTER POPUP: " + popupToBeOpened);
            // The duplicate check applies only to types in the no-duplicate list.
            if (_noDuplicateList.List.Contains(popupToBeOpened.ContentType))
            {
                if (((ActivePopupView != null && ActivePopupView.ContentType == popupToBeOpened.ContentType) 
                     || _waitStackQueue.CheckIfExists(popupToBeOpened)))
                {
                    Log.Error("Same content with type " + popupToBeOpened.ContentType + " exists in queue. Discarding...");
                    return;
                }
            }
                
            
            IncomingPopupScreen?.Invoke();
            // Simplified, this sends the popup to the stack whenever it is blacklisted or
            // ShouldOpen() is false, overriding Queue or Overlay. ShouldOpen is called without
            // registering, so it has no side effects here.
            if (IsBlacklisted(popupToBeOpened) || (!ShouldOpen() && (!IsBlacklisted(popupToBeOpened) || popupToBeOpened.ForceShow)))
            {
                popupToBeOpened.NavigationType = NavigationType.Stack;
            }

            switch (popupToBeOpened.NavigationType)
            {
                case NavigationType.Queue:
                    _waitStackQueue.Enqueue(popupToBeOpened);
                    break;
                // Opens at once over the active popup only if that popup is shown, nothing is
                // already kept below, and the types differ; otherwise the Overlay case below
                // pushes the request.
                case NavigationType.Overlay when ActiveView != null && ActiveView.gameObject.activeSelf && _underView == null
                                                 && ActiveView.ContentType != popupToBeOpened.ContentType:
                    _underParams = ActiveParams;
                    _underView = ActiveView;
                    Open(popupToBeOpened);
                    // If the below view is still active, the new popup did not take over, so
                    // nothing is kept below.
                    if (ActiveView == _underView)
                    {
                        _underView = null;
                    }
                    else
                    {
                        // Rewired so that closing the view below does not run the manager's close
                        // handling for the top popup.
                        _underView.Closed -= ContentClosed;
                        _underView.Closed += UnderViewClosed;
                    }
                    break;
                case NavigationType.Overlay:
                case NavigationType.Stack:
                    _waitStackQueue.Push(popupToBeOpened);
                    break;
            }
            
            // Starts a new queue run on every registration and overwrites the stored reference; a
            // run exits early when a popup is already active.
            CoroutineController.StartCoroutine(_openFromQueueCoroutine = OpenFromQueue());
        }

        public void SetRaycastBlockerActive(bool active)
        {
            PopupRaycastBlocker.SetActive(active);
        }
        
        // Check if the popup is blacklisted(wont be opened due to rule set)
        private bool IsBlacklisted(PopupParams popupParams)
        {
            // Null, as from an empty peek, counts as not blacklisted.
            if (popupParams == null) return false;
            
            return Nav.Panel.ActivePanelView != null
                   && _panelBlackListDictionary.ContainsKey(Nav.Panel.ActivePanelView.ContentType)
                   && !_panelBlackListDictionary[Nav.Panel.ActivePanelView.ContentType].List.Contains(
                       popupParams.ContentType);
        }

        // This is a static checkpoint that decides whether a popup should open or not
        public bool ShouldOpen(bool shouldRegisterForPanelOpen = false)
        {
            // The base gate requires both no tutorial block and ShouldOpenPopup.
            var shouldOpen = (!BlockedByTutorial && ShouldOpenPopup);
            
            // if forced show, Open the popup.
            if (shouldOpen && _waitStackQueue.Count > 0 && _waitStackQueue.PeekStack().ForceShow) return true;
            
            
            // Blocks when either the active popup or the top waiting request is blacklisted for
            // the current panel, even if the gate above is open.
            if ((ActivePopupView != null && IsBlacklisted(new PopupParams(ActivePopupView.ContentType,NavigationType.Queue)))
                || IsBlacklisted(_waitStackQueue.PeekStack()))
            {
                // When asked to register, the blocker is hidden, a one-shot panel Opened listener
                // is added, and the stored queue coroutine is stopped, so a run calling this from
                // OpenFromQueue ends and PanelOnOpened starts a new one.
                if (shouldRegisterForPanelOpen)
                {
                    PopupRaycastBlocker.SetActive(false);
                    Nav.Panel.Opened += PanelOnOpened;
                    CoroutineController.StopCoroutine(_openFromQueueCoroutine);
                }
                shouldOpen = false;
            }

            return shouldOpen;
        }
        

        /// <summary>
        /// Waits frame by frame until ShouldOpen(true) passes, then waits one more frame before
        /// opening at most one popup.
        /// </summary>
        private IEnumerator OpenFromQueue(bool skipAnimations = false)
        {
            while (!ShouldOpen(true))
            {
                yield return new WaitForEndOfFrame();
            }
            yield return new WaitForEndOfFrame();
            
            
            // Only one popup is shown at a time; the next run starts from ContentClosed.
            if (ActiveView != null) yield break;

            // skipAnimations is true only for the restart from OnAllPanelAnimationsFinished, so
            // the run does not wait for the same animations twice.
            if (!skipAnimations)
            {
                // if previous panel didn't finished their animations, THEN, wait
                if (Nav.Panel.ActivePanelView is IPanelAnimationsHandler panelAnimationsHandler)
                {
                    if (!panelAnimationsHandler.IsAnimationsFinished())
                    {
                        panelAnimationsHandler.AllAnimationsFinished += OnAllPanelAnimationsFinished;
                        yield break;
                    }
                }
            }
            
            // Nothing waiting: the blocker is turned off and AllPopupsClosed is raised.
            if (_waitStackQueue.Count == 0)
            {
                PopupRaycastBlocker.SetActive(false);
                AllPopupsClosed?.Invoke();
                yield break;
            }

            SetRaycastBlockerActive(true);
            Open(_waitStackQueue.Pop());
        }

        /// <summary>
        /// Opens immediately, bypassing the store, the gates and the duplicate check.
        /// </summary>
        public ContentBase Open(string contentType, NavigationType navigationType = NavigationType.Stack)
        {
            var popupParams = new PopupParams(contentType, navigationType);
            return Open(popupParams);
        }

        private ContentBase Open(PopupParams popupParams)
        {
            // Initialize Content
            var initialized = Initialize(popupParams);
            // Initialize returning null, or OpenPopup rejecting the request, returns null and
            // leaves the background unchanged.
            if (initialized == null) return null;
            
            // Sorting order is set on the params before OpenPopup receives them.
            popupParams.SortingOrder = CurrentOrder;
            
            // Open popup
            if (!ActivePopupView.OpenPopup(popupParams)) return null;
            UpdateBackground(popupParams.ShowBackgroundImage);
            return ActivePopupView;
        }

        public void Close(string contentType)
        {
            // Ignored with a warning when a different popup is active; when none is active it
            // still goes on to Close().
            if (ActiveView != null && ActiveView.ContentType != contentType)
            {
                Log.Warning("Popup is NOT active: " + contentType);
                return;
            }
            Close();
        }
        
        /// <summary>
        /// The base close runs first; the active view, if any, is then asked to close itself.
        /// </summary>
        public override void Close()
        {
            Log.Debug("Closing...");
            base.Close();
            
            if (ActivePopupView == null) return;
            
            Log.Warning("Closing active view...", "Close");
            ActivePopupView.ClosePopup();
        }

        /// <summary>
        /// Same check as Close(string), but ends in ClosePopupNow.
        /// </summary>
        public void CloseNow(string contentType)
        {
            if (ActiveView != null && ActiveView.ContentType != contentType)
            {
                Log.Warning("Popup is NOT active: " + contentType);
                return;
            }
            CloseNow();
        }
        
        public void CloseNow()
        {
            Log.Debug("Closing Now!");
            base.Close();
            
            if (ActivePopupView == null) return;
            
            Log.Warning("Closing active view Now!", "Close");
            ActivePopupView.ClosePopupNow();
        }
        

        public void CloseButtonClicked()
        {
            if (ActivePopupView == null)
            {
                Log.Error("ActivePopupView is NULL!");
                return;
            }
            ActivePopupView.CloseButtonClicked();
        }

        /// <summary>
        /// The base runs first, then any kept view below becomes active again with its Closed event
        /// rewired back to ContentClosed.
        /// </summary>
        protected override void ContentClosed(bool isSuccess)
        {
            base.ContentClosed(isSuccess);
            
            // A popup opened over another hands the manager back to the one below
            if (_underView != null)
            {
                _underView.Closed -= UnderViewClosed;
                _underView.Closed += ContentClosed;
                ActiveParams = _underParams;
                ActiveView = _underView;
                _underView = null;
            }
            
            // Clear Background
            CoroutineController.DoAfterFixedUpdate(() =>
            {
                // Deferred until after a fixed update; the background is refreshed before a new
                // queue run starts.
                UpdateBackground();
                CoroutineController.StartCoroutine(_openFromQueueCoroutine = OpenFromQueue());
            });
        }
        
        // The popup below closed first: the one over it stays the active popup
        private void UnderViewClosed(bool isSuccess)
        {
            // The view below closed first, so it is forgotten while the popup above stays active.
            _underView.Closed -= UnderViewClosed;
            _underView = null;
        }

        /// <summary>
        /// With no active view, everything is reset and hidden only if nothing is waiting or the
        /// gates are shut; when more popups are about to open, the background stays.
        /// </summary>
        protected void UpdateBackground(bool showBackgroundImage = true)
        {
            if (ActiveView == null)
            {
                if (_waitStackQueue.Count == 0 || !ShouldOpen())
                {
                    BackgroundImage.color = _initialBackgroundColor;
                    PopupRaycastBlocker.SetActive(false);
                    BackgroundImage.gameObject.SetActive(false);
                    return;
                }
            }

            // An already visible background is left unchanged between popups.
            if (BackgroundImage.gameObject.activeSelf) return;
            
                BackgroundImage.color = _initialBackgroundColor;
            
            if (!showBackgroundImage) 
                BackgroundImage.color = new Color(_initialBackgroundColor.r, _initialBackgroundColor.g,
                    _initialBackgroundColor.b, 0);
            
            // Unlike the overlay background, this one stays inactive when no image is requested,
            // so the transparent colour only matters for a later activation.
            BackgroundImage.gameObject.SetActive(showBackgroundImage);
        }

        
        public PopupView GetPopupView(string contentType) => (PopupView) Definitions[contentType];

        /// <summary>
        /// Drops every waiting request; the active popup and the view below are not affected.
        /// </summary>
        public void EmptyQueue()
        {
            _waitStackQueue.Clear();
        }

        public bool ExistsInQueue(string contentType)
        {
            // The lookup passes a new Queue-type PopupParams for the type to CheckIfExists.
            return _waitStackQueue.CheckIfExists(new PopupParams(contentType, NavigationType.Queue));
        }
        
        
        // Subscriptions
        
        // if panel changes, THEN there might be pending items in queue, try to open that
        private void PanelOnOpened(string contentType)
        {
            // One-shot listener: it unsubscribes before starting a new queue run.
            Nav.Panel.Opened -= PanelOnOpened;
            CoroutineController.StartCoroutine(_openFromQueueCoroutine = OpenFromQueue());
        }
        
        /// <summary>
        /// Unsubscribes from the current active panel, then restarts with skipAnimations set.
        /// </summary>
        private void OnAllPanelAnimationsFinished(bool isSkipped)
        {
            ((IPanelAnimationsHandler)Nav.Panel.ActivePanelView).AllAnimationsFinished -= OnAllPanelAnimationsFinished;

            CoroutineController.StartCoroutine(_openFromQueueCoroutine = OpenFromQueue(true));
        }
    }
}
