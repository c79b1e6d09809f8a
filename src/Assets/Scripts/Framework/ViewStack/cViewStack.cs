using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Creates the views (prefabs from Resources) on their layer and keeps the stack of open views with their close callbacks.
/// The layers are children of a "Canvas" object, in Layer order, so a higher layer draws over a lower one.
/// </summary>
public class cViewStack : Singleton<cViewStack>
{
    /// <summary>
    /// One stack entry: the view object, the game state it was opened in, and how it is closed.
    /// </summary>
    private class mStackedView
    {
        public GameObject View;
        public GameState State;
        public Action OnClose;
        public ViewScreenType ScreenType;
        public bool Persistent;
    }

    private List<mStackedView> _views = new List<mStackedView>();
    private Dictionary<Layer, Transform> _layerParents;
    private GameObject _canvasObject;

    public void Open()
    {
        // Forgets all stacked views without closing them. The canvas and layers are kept.
        _views = new List<mStackedView>();

        if (_canvasObject == null)
        {
            CreateLayers();
        }
    }

    /// <summary>
    /// Creates the view prefabName on layer and puts it on top of the stack.
    /// onClose (may be null) is how the view is closed from outside (PeekAllViews).
    /// A persistent view stays open when PeekAllViews clears the stack.
    /// </summary>
    public GameObject CreateView(string prefabName, GameState gameState, Action onClose, ViewScreenType screenType, Layer layer = Layer.Medium, bool persistent = false)
    {
        GameObject prefab = Resources.Load<GameObject>(prefabName);
        if (prefab == null)
        {
            Debug.LogError("cViewStack: no view prefab named " + prefabName);
            // On a missing prefab, nothing is created or stacked and the caller receives null.
            return null;
        }

        GameObject view = Instantiate(prefab, GetLayerParent(layer), false);

        // Destroyed views are pruned whenever the stack changes, so entries refer to live objects.
        RemoveDestroyedViews();
        _views.Add(new mStackedView { View = view, State = gameState, OnClose = onClose, ScreenType = screenType, Persistent = persistent });

        return view;
    }

    /// <summary>
    /// Puts an existing (e.g. hidden and shown again) view back on top of the stack
    /// </summary>
    public void PushView(GameObject view, Action onClose, ViewScreenType screenType)
    {
        RemoveDestroyedViews();

        // A view already on the stack is moved to the top instead of being added twice. New
        // entries take the current game state and are not persistent.
        mStackedView stackedView = _views.Find(x => x.View == view);
        if (stackedView == null)
        {
            stackedView = new mStackedView { View = view, State = Singleton<cGame>.Instance.CurrentGameState };
        }
        else
        {
            _views.Remove(stackedView);
        }

        stackedView.OnClose = onClose;
        stackedView.ScreenType = screenType;
        _views.Add(stackedView);

        // Draws the view over its siblings on the same layer.
        view.transform.SetAsLastSibling();
    }

    /// <summary>
    /// Closes every open view that can be closed, topmost first: each shown, non-persistent view with a close callback
    /// </summary>
    public void PeekAllViews()
    {
        RemoveDestroyedViews();

        // Iterates a copy because a close callback may create or push views and change _views.
        List<mStackedView> openViews = new List<mStackedView>(_views);
        for (int i = openViews.Count - 1; i >= 0; i--)
        {
            mStackedView stackedView = openViews[i];
            // Persistent, callback-less, destroyed or hidden views stay on the stack untouched.
            if (stackedView.Persistent || stackedView.OnClose == null || stackedView.View == null || !stackedView.View.activeInHierarchy)
            {
                continue;
            }

            // Removed before the callback runs, so a callback that re-enters PeekAllViews cannot
            // close the same view twice.
            _views.Remove(stackedView);
            stackedView.OnClose();
        }
    }

    private void RemoveDestroyedViews()
    {
        _views.RemoveAll(x => x.View == null);
    }

    private Transform GetLayerParent(Layer layer)
    {
        if (_canvasObject == null)
        {
            CreateLayers();
        }

        return _layerParents[layer];
    }

    private void CreateLayers()
    {
        _canvasObject = new GameObject("Canvas", typeof(RectTransform));
        Canvas canvas = _canvasObject.AddComponent<Canvas>();
        canvas.renderMode = RenderMode.ScreenSpaceOverlay;
        _canvasObject.AddComponent<GraphicRaycaster>();

        _layerParents = new Dictionary<Layer, Transform>();
        // One child per Layer value, in the order Enum.GetValues returns them (ascending numeric
        // value). Later children draw over earlier ones on the overlay canvas.
        foreach (Layer layer in Enum.GetValues(typeof(Layer)))
        {
            GameObject layerObject = new GameObject(layer.ToString(), typeof(RectTransform));
            RectTransform layerTransform = layerObject.GetComponent<RectTransform>();
            layerTransform.SetParent(_canvasObject.transform, false);
            // Each layer stretches over the whole canvas, so views size against the full screen.
            layerTransform.anchorMin = Vector2.zero;
            layerTransform.anchorMax = Vector2.one;
            layerTransform.offsetMin = Vector2.zero;
            layerTransform.offsetMax = Vector2.zero;

            _layerParents[layer] = layerTransform;
        }
    }
}
