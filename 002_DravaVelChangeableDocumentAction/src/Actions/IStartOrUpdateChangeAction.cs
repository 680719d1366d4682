using DravaVel.ChangeableDocument.Changes;

namespace DravaVel.ChangeableDocument.Actions;

/// <summary>
/// An action that starts a change, or updates the open change when that change is of its kind.
/// </summary>
public interface IStartOrUpdateChangeAction
{
    UpdateableChange CreateCorrespondingChange();

    /// <summary>
    /// Hands the action's new values to the open change; call it only once IsChangeTypeMatching
    /// has returned true for that change.
    /// </summary>
    void UpdateCorrespodingChange(UpdateableChange change);

    bool IsChangeTypeMatching(Change change);
}
