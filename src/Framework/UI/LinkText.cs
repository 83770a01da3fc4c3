using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A text with links (rich-text link tags, e.g. the agreements' addresses): it sets the text of
/// its node's TMP text; a tap outside a link goes to the other-area callback.
/// </summary>
public class LinkText : MonoBehaviour, IPointerClickHandler
{
    Action _otherAreaClicked;

    public void SetText(string text)
    {
        var label = GetComponent<TMP_Text>();
        if (label != null) label.text = text;
    }

    public void SetOtherAreaClicked(Action onClick) => _otherAreaClicked = onClick;

    public void OnPointerClick(PointerEventData eventData) => _otherAreaClicked?.Invoke();
}
