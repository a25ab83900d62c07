/*
 * Helpers for NGUI scene views: reading the current UI root size, applying the active theme to
 * background textures and sprites, walking the transform tree, starting tweens and building a
 * blink loop. Panels are parented through CurrentSceneParent, which resolves the current scene
 * object to its GameObject and then to that object's parent if it has one. Each tween helper
 * starts a UITweener on the given object with TimeSpan durations converted to seconds, sets its
 * endpoints and easing, and attaches the finish callback only when one is given.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ValleRia.Actions;
using ValleRia.Logging;
using ValleRia.Unity.Actions;

using UnityEngine;

public static class SceneViewUtils {

    #region Properties
    /// <summary>
    /// Reads the last entry of UIRoot.list and throws if the list is empty; RootWidth does the
    /// same.
    /// </summary>
    public static int RootHeight {
        get {
            var _uiRoot = UIRoot.list[UIRoot.list.Count - 1];
            return _uiRoot.manualHeight;
        }
    }

    public static int RootWidth {
        get {
            var _uiRoot = UIRoot.list[UIRoot.list.Count - 1];
            return _uiRoot.manualWidth;
        }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Makes the texture square at the root height, so a root 1280 high gives a 1280 by 1280
    /// texture; passing false keeps the current size.
    /// </summary>
    public static void UpdateBGTextureTheme(UITexture _texture, bool _matchRootHeight = true) {
        if (_matchRootHeight && _texture.height != RootHeight) {
            _texture.height = RootHeight;
            _texture.width = RootHeight;
        }
        var _themeMaterial = ResourceCache.GetMaterial("material:bg");
        if (_themeMaterial != null) {
            _texture.material = _themeMaterial;
        } else {
            // On a missing material the texture keeps whatever material it already had.
            ValleRia.Logging.Logger.Error("Error when loading background material for the current theme.");
        }
    }

    /// <summary>
    /// Switches to the atlas:tile atlas every descendant sprite whose atlas name is a theme name
    /// other than the active theme's. With active theme A, a sprite on theme atlas B switches,
    /// while sprites on A or on non-theme atlases stay as they are. The transform itself is not
    /// checked.
    /// </summary>
    public static void UpdateVariousThemedSprites(Transform _transform) {
        var _mainAsset = ResourceCache.GetGameObj("atlas:tile");
        if (_mainAsset == null) {
            ValleRia.Logging.Logger.Error($"Main gameplay atlas for theme '{ThemeSelector.Instance.ActiveTheme.Name}' is null. Cannot apply the theme on the screen sprites.");
            return;
        }
        var _mainAtlas = _mainAsset.GetComponent<UIAtlas>();
        var _themename = ThemeSelector.Instance.ActiveTheme.Name;

        var _sprites = GetAllSpriteDescendants(_transform);

        foreach (var _sprite in _sprites) {
            var _spriteAtlasName = _sprite.atlas.name;

            if (ThemeInfoProvider.IsThemeName(_spriteAtlasName) && _spriteAtlasName != _themename) {
                _sprite.atlas = _mainAtlas;
            }
        }
    }

    public static IList<UISprite> GetAllSpriteDescendants(Transform _parent) {
        return GetAllDescendants<UISprite>(_parent);
    }

    /// <summary>
    /// Walks depth-first and excludes _parent itself, adding each child before its own descendants.
    /// Children A (with child A1) and B give the order A, A1, B. A child contributes only its first
    /// T component.
    /// </summary>
    public static IList<T> GetAllDescendants<T>(Transform _parent) where T : UnityEngine.Object {
        List<T> _sprites = new List<T>();
        for (int _idx = 0; _idx < _parent.childCount; _idx++) {
            Transform _child = _parent.GetChild(_idx);
            var _sprite = _child.GetComponent<T>();
            if (_sprite != null) {
                _sprites.Add(_sprite);
            }

            _sprites.AddRange(GetAllDescendants<T>(_child));
        }

        return _sprites;
    }

    public static GameObject CurrentSceneParent {
        get {
            return GetSceneParentObject(CurrentSceneGameObj);
        }
    }

    public static GameObject CurrentSceneGameObj {
        get {
            // The current scene must be a MonoBehaviour; otherwise the as-cast yields null and the
            // gameObject access throws.
            return (Scenes.Instance.CurrentScene as MonoBehaviour).gameObject; // this is hack...
        }
    }

    public static GameObject GetSceneParentObject(GameObject _sceneObject) {
        // Only return the scene itself as the parent, if the scene has no parents
        if (_sceneObject.transform.parent != null) {
            // Climbs only one level, so a grandparent is never returned.
            return _sceneObject.transform.parent.gameObject;
        }
        return _sceneObject;
    }
    #endregion

    #region Tween methods
    /// <summary>
    /// Always fades from 1 to 0, regardless of the current alpha.
    /// </summary>
    public static TweenAlpha FadeOut(Transform _transform, TimeSpan _dur, TimeSpan _delay, UITweener.Method _method = UITweener.Method.Linear, Action _onFinished = null) {
        return FadeTo(_transform, 1, 0, _dur, _delay, _method, _onFinished);
    }

    public static TweenAlpha FadeIn(Transform _transform, TimeSpan _dur, TimeSpan _delay = default(TimeSpan), UITweener.Method _method = UITweener.Method.Linear, Action _onFinished = null) {
        return FadeTo(_transform, 0, 1, _dur, _delay, _method, _onFinished);
    }

    /// <summary>
    /// Durations go through TotalSeconds, so a 500 ms TimeSpan becomes 0.5 seconds for the tween.
    /// </summary>
    public static TweenAlpha FadeTo(Transform _transform, float _startingAlpha, float _endingAlpha, TimeSpan _dur, TimeSpan _delay, UITweener.Method _method, Action _onFinished = null) {
        var _tweenAlpha = UITweener.Begin<TweenAlpha>(_transform.gameObject, (float)_dur.TotalSeconds, (float)_delay.TotalSeconds);
        _tweenAlpha.from = _startingAlpha;
        _tweenAlpha.to = _endingAlpha;
        _tweenAlpha.method = _method;
        if (_onFinished != null) {
            _tweenAlpha.SetOnFinished(() => {
                _onFinished();
            });
        }

        var _labels = GetAllDescendants<TMPro.TextMeshPro>(_transform);
        for (int _idx = 0; _idx < _labels.Count; _idx++) {
            FadeOut(_labels[_idx], _dur, _delay, _method, null);
        }

        return _tweenAlpha;
    }

    /// <summary>
    /// Tweens from the label's color at call time to the same RGB with zero alpha; opaque white
    /// (1,1,1,1) goes to (1,1,1,0).
    /// </summary>
    public static TweenTMPColor FadeOut(TMPro.TextMeshPro _label, TimeSpan _dur, TimeSpan _delay, UITweener.Method _method, Action _onFinished = null) {
        var _endingColor = new Color(_label.color.r, _label.color.g, _label.color.b, 0);

        var _tweenColor = UITweener.Begin<TweenTMPColor>(_label.gameObject, (float)_dur.TotalSeconds, (float)_delay.TotalSeconds);
        _tweenColor.from = _label.color;
        _tweenColor.to = _endingColor;
        _tweenColor.method = _method;
        if (_onFinished != null) {
            _tweenColor.SetOnFinished(() => {
                _onFinished();
            });
        }
        return _tweenColor;
    }

    /// <summary>
    /// TurnToColor, ScaleTo and RotateTo follow the same steps as MoveTo, each with its own tween
    /// type.
    /// </summary>
    public static TweenPosition MoveTo(Transform _transform, Vector3 _startingPos, Vector3 _targetPos, TimeSpan _dur, TimeSpan _delay, UITweener.Method _method, Action _onFinished = null) {
        var _tweenPosition = UITweener.Begin<TweenPosition>(_transform.gameObject, (float)_dur.TotalSeconds, (float)_delay.TotalSeconds);
        _tweenPosition.from = _startingPos;
        _tweenPosition.to = _targetPos;
        _tweenPosition.method = _method;
        if (_onFinished != null) {
            _tweenPosition.SetOnFinished(() => {
                _onFinished();
            });
        }

        return _tweenPosition;
    }

    /// <summary>
    /// Starts a normal MoveTo and then switches the tween to world-space positions; unlike MoveTo,
    /// the callback here has no default.
    /// </summary>
    public static TweenPosition MoveToGlobal(Transform _transform, Vector3 _startingPos, Vector3 _targetPos, TimeSpan _dur, TimeSpan _delay, UITweener.Method _method, Action _onFinished) {
        var _tweenPosition = MoveTo(_transform, _startingPos, _targetPos, _dur, _delay, _method, _onFinished);
        _tweenPosition.worldSpace = true;
        return _tweenPosition;
    }

    public static TweenColor TurnToColor(Transform _transform, Color _startingColor, Color _targetColor, TimeSpan _dur, TimeSpan _delay, UITweener.Method _method, Action _onFinished = null) {
        var _tweenColor = UITweener.Begin<TweenColor>(_transform.gameObject, (float)_dur.TotalSeconds, (float)_delay.TotalSeconds);
        _tweenColor.from = _startingColor;
        _tweenColor.to = _targetColor;
        _tweenColor.method = _method;
        if (_onFinished != null) {
            _tweenColor.SetOnFinished(() => {
                _onFinished();
            });
        }

        return _tweenColor;
    }

    public static TweenScale ScaleTo(Transform _transform, Vector3 _startingScale, Vector3 _targetScale, TimeSpan _dur, TimeSpan _delay, UITweener.Method _method, Action _onFinished = null) {
        var _tweenScale = UITweener.Begin<TweenScale>(_transform.gameObject, (float)_dur.TotalSeconds, (float)_delay.TotalSeconds);
        _tweenScale.from = _startingScale;
        _tweenScale.to = _targetScale;
        _tweenScale.method = _method;
        if (_onFinished != null) {
            _tweenScale.SetOnFinished(() => {
                _onFinished();
            });
        }

        return _tweenScale;
    }

    public static TweenRotationGlobal RotateTo(Transform _transform, Vector3 _startingRot, Vector3 _targetRot, TimeSpan _dur, TimeSpan _delay, UITweener.Method _method, Action _onFinished = null) {
        var _tweenRotationGlobal = UITweener.Begin<TweenRotationGlobal>(_transform.gameObject, (float)_dur.TotalSeconds, (float)_delay.TotalSeconds);
        _tweenRotationGlobal.from = _startingRot;
        _tweenRotationGlobal.to = _targetRot;
        _tweenRotationGlobal.method = _method;
        if (_onFinished != null) {
            _tweenRotationGlobal.SetOnFinished(() => {
                _onFinished();
            });
        }

        return _tweenRotationGlobal;
    }
    #endregion

    #region Built-ins
    /// <summary>
    /// Builds a sequence that first deactivates the object and then activates it, with each step
    /// paired with its duration. The sequence repeats _times times, and CreateRepeat receives -1 by
    /// default. The repeat is started before it is returned.
    /// </summary>
    public static ValleRia.Actions.IAction Blink(GameObject _obj, TimeSpan _offDur, TimeSpan _onDur, int _times = -1) {
        var _repeat = new SeqBuilder()
                .Add(new DeactivateGameObject(_obj), _offDur)
                .Add(new ActivateGameObject(_obj), _onDur)
                .CreateRepeat(_times);

        _repeat.Execute();

        return _repeat;
    }
    #endregion
}
