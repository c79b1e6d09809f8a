using System;

/// <summary>
/// An entry of the notifications panel: tapping it calls its callback with the entry
/// </summary>
public class mNotification
{
    private Action<mNotification> _onClick;

    public mNotification(NotificationType type, Action<mNotification> onClick, bool removeOnClick)
    {
        Type = type;
        RemoveOnClick = removeOnClick;
        _onClick = onClick;
    }

    public NotificationType Type { get; private set; }

    /// <summary>
    /// The entry leaves the panel when it is tapped (else its callback removes it when it is done)
    /// </summary>
    public bool RemoveOnClick { get; private set; }

    public virtual void Click()
    {
        if (_onClick != null)
        {
            _onClick(this);
        }
    }
}

/// <summary>
/// A notification carrying data for its callback (e.g. the mission that was completed)
/// </summary>
public class mNotification<T> : mNotification
{
    private Action<mNotification<T>> _onClick;

    public mNotification(NotificationType type, T customData, Action<mNotification<T>> onClick, bool removeOnClick)
        : base(type, null, removeOnClick)
    {
        CustomData = customData;
        _onClick = onClick;
    }

    public T CustomData { get; private set; }

    public override void Click()
    {
        if (_onClick != null)
        {
            _onClick(this);
        }
    }
}
