/*
 * Sizes a vertical content RectTransform and lays out generated items in it, with heights
 * proportional to the content width. Init stores the count and queues ResizeContent after 0.1 s.
 * ResizeContent sets the content height and queues OnResize, which runs the stored construction
 * callback once and clears it, so later resizes only recompute the content height. Every step
 * returns early when _enable is false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ContentSizer : MonoBehaviour
{
    [SerializeField]
    private bool _enable;

    [SerializeField]
    private float _heightRatio;

    [SerializeField]
    private float _spaceRatio;

    [SerializeField]
    private RectTransform _content;

    private int _size;
    private float _space;
    private float _objectHeight;

    private bool _isInit = false;
    private Action _onResize;

    public void Init<T>(int size, Func<int, T> constructorByIndex, Action<List<T>> onEnd) where T :MonoBehaviour
    {
        if (!_enable)
            return;

        _isInit = true;
        _size = size;
        // Construction is deferred until after the first resize, so items are built with the
        // computed height and spacing.
        _onResize = () => ConstructAll(constructorByIndex, onEnd);
        Invoke("ResizeContent", .1f);
    }

	private void ConstructAll<T>(Func<int, T> constructorByIndex, Action<List<T>> onEnd) where T :MonoBehaviour
    {
        if (!_enable)
            return;

        List<T> list = new List<T>();
        for (int i = 0; i < _size; ++i)
            list.Add(Construct(constructorByIndex, i));

        onEnd(list);
    }

	private void OnRectTransformDimensionsChange()
    {
        if (!_enable || !_isInit)
            return;

        // Rect changes after Init rerun the resize; items already built keep their earlier size
        // and position.
        Invoke("ResizeContent", .1f);
    }

	private void ResizeContent()
    {
        if (!_enable)
            return;

        Vector2 size = _content.sizeDelta;
        float width = _content.rect.width;
        _objectHeight = _heightRatio * width;
        _space = _objectHeight * _spaceRatio;
        size.x = 0f;
        // N items plus N+1 gaps. With width 400, height ratio 0.25 and space ratio 0.2, items are
        // 100 high and gaps are 20, so 5 items need 5*100 + 6*20 = 620.
        size.y = _objectHeight * _size + _space * (_size + 1);
        _content.sizeDelta = size;
        _content.anchoredPosition = Vector2.zero;

        Invoke("OnResize", .1f);
    }

	private void OnResize()
    {
        if (!_enable)
            return;

        if (_onResize != null)
        {
            _onResize();
            _onResize = null;
        }
    }

	private T Construct<T>(Func<int, T> constructorByIndex, int index) where T : MonoBehaviour
    {
        T obj = constructorByIndex(index);
        RectTransform rectTrans = obj.GetComponent<RectTransform>();

        rectTrans.SetParent(_content.transform);
        rectTrans.localScale = Vector3.one;

        Vector2 size = rectTrans.sizeDelta;
        size.x = 0f;
        size.y = _objectHeight;
        rectTrans.sizeDelta = size;

        Vector2 position = rectTrans.anchoredPosition;
        position.x = 0f;
        // Item i sits below i items and i+1 gaps; in the example above, index 2 is at y = -200 -
        // 60 = -260.
        position.y = -_objectHeight * index - _space * (index + 1);
        rectTrans.anchoredPosition = position;

        return obj;
    }
}
