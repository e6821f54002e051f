using System;

/// <summary>
/// Structs: fields of these types are used as variables and never constructed.
/// </summary>
public struct DCAction
{
    public event Action OnAction;

    public void doAction()
    {
        if (OnAction != null)
            OnAction();
    }
}

public struct DCAction<T>
{
    public event Action<T> OnAction;

    public void doAction(T arg)
    {
        if (OnAction != null)
            OnAction(arg);
    }
}

public struct DCAction<T1, T2>
{
    public event Action<T1, T2> OnAction;

    public void doAction(T1 arg1, T2 arg2)
    {
        if (OnAction != null)
            OnAction(arg1, arg2);
    }
}
