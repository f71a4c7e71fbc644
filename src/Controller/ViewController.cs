/*
 * Keeps a registry of screen prefabs, created once per type, then shows and hides them and tracks
 * a back stack of screen history entries. Add creates a screen and hides it right away. Show looks
 * the screen up, swaps the current ScreenView, clears the history for main views or else pushes
 * the previous entry, and dispatches ViewHistoryChange. Previous pops an entry for the caller to
 * show again. Other views are only handed to the StrangeIoC context. A set of loading ids, counted
 * like references, drives one LoadingOverlay that is created on first use.
 */
using System;
using System.Collections.Generic;
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.View;
using ELVABEX.MVCS.View.Elements;
using ELVABEX.Tools;
using strange.extensions.context.api;
using strange.extensions.mediation.api;
using UnityEngine;

namespace ELVABEX.MVCS.Controller
{
    public class ViewController
    {
        public readonly int SortOrderPopupView = 10;
        /// <summary>
        /// Ids of callers still waiting on the loading overlay; the overlay stays up until this
        /// list is empty again.
        /// </summary>
        private readonly List<string> _loadingIds = new List<string>();

        /// <summary>
        /// Keyed by the type's short Name, so lookups, duplicate checks and removals match by name
        /// alone, without the namespace.
        /// </summary>
        private readonly Dictionary<string, ViewController.ViewEntry> _registeredViews =
            new Dictionary<string, ViewController.ViewEntry>();
        /// <summary>
        /// Back stack of earlier screens. An empty stack means the user is on a main view, as
        /// IsOnMainView reports.
        /// </summary>
        private readonly List<ViewHistoryEntry> _viewHistory = new List<ViewHistoryEntry>();
        /// <summary>
        /// Only ScreenView instances become current; other registered screens, such as popups, are
        /// shown on top without replacing it.
        /// </summary>
        private ViewEntry _currentView;
        /// <summary>
        /// Describes the screen now showing. It is pushed onto _viewHistory when the next non-main
        /// view is shown, and set to null by Previous.
        /// </summary>
        private ViewHistoryEntry _currentViewHistoryEntry;
        private LoadingOverlay _loadingOverlay;

        public ViewController()
        {
        }

        [Inject(ContextKeys.CONTEXT)]
        public IContext Context { get; set; }

        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject ContextView { get; set; }

        public bool HasActiveSearch { get; private set; }
        public bool IsOnMainView => _viewHistory.Count == 0;

        [Inject]
        public ViewHistoryChangeSignal ViewHistoryChange { get; set; }

        /// <summary>
        /// Only subclasses of Screen or ScreenView may enter the registry; any other type must go
        /// through AddToContext.
        /// </summary>
        private static bool CanBeRegistered(Type viewType)
        {
            return viewType.IsSubclassOf(typeof(View.Screen)) || viewType.IsSubclassOf(typeof(ScreenView));
        }

        /// <summary>
        /// Registering the same type twice does not create a second instance: the first view is
        /// returned, with a warning in debug builds only.
        /// </summary>
        public AbstractView Add(GameObject parent, Type viewType, Vector3 position)
        {
            if (CanBeRegistered(viewType))
            {
                if (_registeredViews.ContainsKey(viewType.Name))
                {
                    if (Debug.isDebugBuild)
                    {
                        Debug.LogWarning("View '" + viewType.Name + "' has already been registered");
                    }

                    return _registeredViews[viewType.Name].View;
                }

                var abstractView = UnityUtils.CreateFromPrefab(parent, viewType);
                // The given position is stored both as the start position and as the current one;
                // Show places the view at CurrentPosition.
                var viewEntry = new ViewEntry { View = abstractView, StartPosition = position, CurrentPosition = position };

                _registeredViews.Add(viewType.Name, viewEntry);
                // A new screen starts hidden and sent to the back until Show is called for its
                // type.
                Hide(viewType);

                return abstractView;
            }
            // Reached for any type that fails CanBeRegistered, so Add never returns null.
            throw new ViewException("only screens and screen-views are belonging to the controller - try using AddToContext()");
        }

        public void Destroy(Type viewType)
        {
            // An unregistered type only logs a warning, so destroying twice is harmless.
            var registeredView = Get(viewType);
            if (registeredView == null)
            {
                Debug.LogWarning("ViewController::Destroy >> " + viewType + " is not registered");
                return;
            }

            // screen views must be explicitly destroyed as well
            var subViews = registeredView.gameObject.GetComponentsInChildren<AbstractView>();
            foreach (var subView in subViews)
            {
                // Child views of other types are removed from the registry when viewType itself is
                // registrable. This keeps entries from pointing at views destroyed together with
                // the parent.
                if (subView.GetType() != viewType && CanBeRegistered(viewType))
                {
                    _registeredViews.Remove(subView.GetType().Name);
                }
            }

            _registeredViews.Remove(viewType.Name);
            UnityEngine.Object.Destroy(registeredView.gameObject);
        }

        /// <summary>
        /// Returns null for unregistered types; Show and Hide depend on this to do nothing for
        /// unknown screens.
        /// </summary>
        public AbstractView Get(Type viewType)
        {
            if (_registeredViews.ContainsKey(viewType.Name))
            {
                return _registeredViews[viewType.Name].View;
            }

            return null;
        }

        public AbstractView Show(Type viewType, ViewParams viewParams = null, string clubId = null,
            bool wasCalledFromSearch = false)
        {
            // Set before the lookup, so it changes even when the type is not registered and
            // nothing is shown.
            HasActiveSearch = wasCalledFromSearch;

            var view = Get(viewType);
            // Decides whether this call replaces the current screen and records a history entry.
            // Registered views that are not ScreenViews act as overlays.
            var isNewScreenView = view is ScreenView;
            if (view != null)
            {
                if (isNewScreenView)
                {
                    if (_currentView != null)
                    {
                        Hide(_currentView.View.GetType());
                    }
                    _currentView = _registeredViews[viewType.Name];
                }

                // Example: with history [A], showing B (not a main view) pushes A's entry, giving
                // [A, current]. Showing a main view empties the stack, so IsOnMainView becomes
                // true.
                if (IsMainView(view))
                {
                    // reset history
                    _viewHistory.Clear();
                }
                else
                {
                    // add last view to history
                    if (_currentViewHistoryEntry != null)
                    {
                        _viewHistory.Add(_currentViewHistoryEntry);
                    }
                }

                // Dispatched for every registered view shown, popups included, after the history
                // has been updated.
                ViewHistoryChange.Dispatch(viewType);

                // never store popups in stack
                if (isNewScreenView)
                {
                    _currentViewHistoryEntry = new ViewHistoryEntry
                    {
                        ClubId = clubId,
                        ViewParams = viewParams,
                        ViewType = viewType,
                        WasCalledFromSearch = wasCalledFromSearch
                    };
                }

                // Restores the stored position, since the view may have been moved while hidden.
                // Only x and y are used for the anchored position.
                view.RectTransform.anchoredPosition = new Vector2(_registeredViews[viewType.Name].CurrentPosition.x, _registeredViews[viewType.Name].CurrentPosition.y);
                view.BringToFront();
                view.Show(viewParams);
            }

            // Null when the type is not registered; callers must check before using the result.
            return view;
        }

        public void Hide(Type viewType)
        {
            // Unregistered types are ignored. Hiding also sends the view to the back so it cannot
            // cover visible screens.
            var view = Get(viewType);
            if (view != null)
            {
                view.Hide();
                view.SendToBack();
            }
        }

        /// <summary>
        /// Creates a copy of the prefab outside the registry and hands it to the context. SetParent
        /// with false keeps the prefab's local layout under the new parent.
        /// </summary>
        public IView CreateAndAddToContext(GameObject original, Transform parent = null)
        {
            var newGameObject = UnityEngine.Object.Instantiate(original);
            newGameObject.transform.SetParent(parent, false);
            var view = newGameObject.GetComponent<IView>();

            // A missing IView component is only logged; the null view is still passed on to
            // AddToContext.
            if (view == null)
            {
                Debug.Log("View is null");
            }

            AddToContext(view);

            return view;
        }

        /// <summary>
        /// Same as the overload above but without a parent, and it returns the GameObject rather
        /// than the view.
        /// </summary>
        public GameObject AddToContext(GameObject original)
        {
            var newGameObject = UnityEngine.Object.Instantiate(original);
            var view = newGameObject.GetComponent<IView>();

            if (view == null)
            {
                Debug.Log("View is null");
            }

            AddToContext(view);

            return newGameObject;
        }

        public AbstractView AddToContext(Type viewType, GameObject parent = null)
        {
            // With no parent given, the prefab is created under the context's own root view
            // object.
            var view = parent == null
                ? UnityUtils.CreateFromPrefab((GameObject)Context.GetContextView(), viewType)
                : UnityUtils.CreateFromPrefab(parent, viewType);
            AddToContext(view);

            return view;
        }

        public void AddToContext(IView view)
        {
            Context.AddView(view);
        }

        public void RemoveFromContext(IView view)
        {
            Context.RemoveView(view);
        }

        /// <summary>
        /// Showing any of these types clears the history stack, making it the new root of back
        /// navigation.
        /// </summary>
        public bool IsMainView(IView view)
        {
            return view is HomeView || view is LeagueView || view is TeamView || view is MatchesView || view is OneOnOneView || view is LineupView || view is TransfermarketView || view is View.Shop.ShopView;
        }

        /// <summary>
        /// Removes and returns the newest entry, or returns null when the stack is empty. The
        /// caller is expected to show the returned entry again.
        /// </summary>
        public ViewHistoryEntry Previous()
        {
            if (_viewHistory.Count > 0)
            {
                var entry = _viewHistory[_viewHistory.Count - 1];
                _viewHistory.Remove(entry);
                _currentViewHistoryEntry = null;

                return entry;
            }

            return null;
        }

        /// <summary>
        /// Requests with the same id are ignored, so each id must be stopped once. Example:
        /// ShowLoading("a"), ShowLoading("b"), then StopLoading("a") leaves the overlay shown;
        /// StopLoading("b") hides it.
        /// </summary>
        public void ShowLoading(string loadingId)
        {
            if (_loadingIds.Contains(loadingId))
            {
                return;
            }

            _loadingIds.Add(loadingId);

            // The overlay is created once, under ContextView, the first time any id asks for it.
            if (_loadingOverlay == null)
            {
                _loadingOverlay = (LoadingOverlay)UnityUtils.CreateFromPrefab(ContextView, typeof(LoadingOverlay));
            }

            _loadingOverlay.StartLoading();
            _loadingOverlay.BringToFront();
            _loadingOverlay.Show();
        }

        public void StopLoading(string loadingId)
        {
            // Unknown ids are ignored, so StopLoading before any ShowLoading never touches the
            // null overlay.
            if (!_loadingIds.Contains(loadingId))
            {
                return;
            }

            _loadingIds.Remove(loadingId);

            if (_loadingIds.Count == 0)
            {
                _loadingOverlay.SendToBack();
                _loadingOverlay.Hide();
                _loadingOverlay.StopLoading();
            }
        }

        /// <summary>
        /// Registry record for one screen. Show reads CurrentPosition; StartPosition keeps the
        /// position first given to Add.
        /// </summary>
        private class ViewEntry
        {
            public Vector3 CurrentPosition { get; set; }
            public Vector3 StartPosition { get; set; }
            public AbstractView View { get; set; }
        }

        /// <summary>
        /// Holds the arguments of one Show call, so a caller of Previous can show that screen again
        /// with the same parameters, club id and search flag.
        /// </summary>
        public class ViewHistoryEntry
        {
            public string ClubId { get; set; }
            public ViewParams ViewParams { get; set; }
            public Type ViewType { get; set; }
            public bool WasCalledFromSearch { get; set; }
        }
    }
}
