/// <summary>
/// Three hooks a state implements for entering it, updating it and leaving it.
/// </summary>
public interface IState
{
    void OnEnter();

    void OnUpdate();

    void OnExit();
}
