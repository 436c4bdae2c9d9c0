/// <summary>
/// Runs one state at a time. ChangeState exits the current state before entering the new one;
/// EnterState enters without exiting, so a state can start itself again and keep its counters.
/// </summary>
public class FSMManager
{
    public IState currentState { get; private set; }

    private IState _nextState;

    public void EnterState(IState state)
    {
        currentState = state;
        currentState.OnEnter();
    }

    public void ChangeState(IState state)
    {
        if (currentState != null) currentState.OnExit();
        EnterState(state);
    }

    /// <summary>
    /// Enters state and keeps next for GoToNextState.
    /// </summary>
    public void ChangeState(IState state, IState next)
    {
        _nextState = next;
        ChangeState(state);
    }

    public void GoToNextState()
    {
        ChangeState(_nextState);
    }

    public void OnUpdate()
    {
        currentState.OnUpdate();
    }
}
