/// <summary>
/// Supplies empty OnEnter, OnUpdate and OnExit defaults that states override selectively.
/// </summary>
public abstract class BaseState : IState
{
    public virtual void OnEnter() { }

    public virtual void OnUpdate() { }

    public virtual void OnExit() { }
}
