// Stand-in for the native dialog plugin (not rebuilt): a shown popup stays open until the user
// answers it by one of its action labels.
using System;
using System.Collections.Generic;
using System.Linq;

public class MNPopup
{
    public static readonly List<MNPopup> Open = new List<MNPopup>();

    public readonly string title;
    public readonly string message;
    public readonly List<KeyValuePair<string, Action>> actions = new List<KeyValuePair<string, Action>>();
    private Action _dismissed;

    public MNPopup(string title, string message)
    {
        this.title = title;
        this.message = message;
    }

    public void AddAction(string label, Action action) { actions.Add(new KeyValuePair<string, Action>(label, action)); }
    public void AddDismissListener(Action listener) { _dismissed = listener; }
    public void Show() { Open.Add(this); }

    /// <summary>Closes the popup and runs the action of that label; false when it has none.</summary>
    public bool Answer(string label)
    {
        Action action = actions.FirstOrDefault(a => a.Key == label).Value;
        if (action == null) return false;
        Open.Remove(this);
        action();
        if (_dismissed != null) _dismissed();
        return true;
    }
}
