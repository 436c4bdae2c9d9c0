/*
 * Base for states that receive Spine animation events and completions; both hooks do nothing
 * unless a state overrides them.
 */
using Spine;


public abstract class SpineBaseState : BaseState
{
    public virtual void HandleEvent(TrackEntry trackEntry, Event e)
    {

    }

    public virtual void OnAnimationComplete(TrackEntry entry)
    {

    }
}
