using System;

/// <summary>
/// State Object.
/// </summary>
/// <typeparam name="T">state target.</typeparam>
public abstract class State<T>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="State`1"/> class.
    /// </summary>
    protected State()
    {

    }

    /// <summary>
    /// Enter the specified owner.
    /// </summary>
    /// <param name="owner">Owner.</param>
    public virtual void Enter(T owner)
    {

    }

    /// <summary>
    /// Exit the specified owner.
    /// </summary>
    /// <param name="owner">Owner.</param>
    public virtual void Exit(T owner)
    {

    }

    /// <summary>
    /// Called on every update of the owning machine; the base version does no work.
    /// </summary>
    public virtual void Execute(T owner)
    {

    }

    /// <summary>
    /// Dops the processing for the current state.
    /// </summary>
    /// <param name="owner">target</param>
    /// <returns>true,handled; false,not.</returns>
    public virtual bool OnMessage(T owner,Telegram telegram)
    {
        // By default every message is reported as unhandled, so states that do not override this
        // ignore all messages.
        return false;
    }

}
