using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// A dialog with a title, a body and a button for each AddButton. Show builds its panel under the
/// object that holds the component; CloseAll closes every open alert.
/// </summary>
public class AlertView : MonoBehaviour
{
    public enum AlertViewStyle
    {
        AlertViewStyleSimple
    }

    public enum AnchorType
    {
        MiddleCenter
    }

    private static readonly List<AlertView> _openAlerts = new List<AlertView>();

    public string title;
    public string body;

    private Vector2 _anchor;
    private Vector2 _sizeDelta;
    private readonly List<KeyValuePair<string, UnityAction>> _buttons = new List<KeyValuePair<string, UnityAction>>();
    private GameObject _panel;

    public void SetAlertViewStyle(AlertViewStyle style)
    {
        // Simple, the only style, is the title, the body and a row of buttons that Show builds.
    }

    public void SetAnchorPosition(AnchorType anchor)
    {
        // MiddleCenter, the only anchor, pins the panel to the middle of its parent.
        _anchor = new Vector2(0.5f, 0.5f);
    }

    public void SetSizeDelta(Vector2 sizeDelta)
    {
        _sizeDelta = sizeDelta;
    }

    public void AddButton(string label, UnityAction action)
    {
        _buttons.Add(new KeyValuePair<string, UnityAction>(label, action));
    }

    public void Show()
    {
        _panel = new GameObject("AlertView", typeof(RectTransform));
        _panel.transform.SetParent(transform, false);
        RectTransform rect = _panel.GetComponent<RectTransform>();
        rect.anchorMin = _anchor;
        rect.anchorMax = _anchor;
        rect.sizeDelta = _sizeDelta;

        AddText(_panel, "Title", title);
        AddText(_panel, "Body", body);
        foreach (KeyValuePair<string, UnityAction> button in _buttons)
        {
            GameObject buttonObject = new GameObject(button.Key, typeof(RectTransform));
            buttonObject.transform.SetParent(_panel.transform, false);
            buttonObject.AddComponent<Button>().onClick.AddListener(button.Value);
            AddText(buttonObject, "Label", button.Key);
        }
        _openAlerts.Add(this);
    }

    public void CloseAll()
    {
        foreach (AlertView alert in _openAlerts)
        {
            Destroy(alert._panel);
            Destroy(alert);
        }
        _openAlerts.Clear();
    }

    private static Text AddText(GameObject parent, string name, string text)
    {
        GameObject textObject = new GameObject(name, typeof(RectTransform));
        textObject.transform.SetParent(parent.transform, false);
        Text component = textObject.AddComponent<Text>();
        component.text = text;
        return component;
    }
}
