using DravaVel.ChangeableDocument.Changes;

namespace DravaVel.ChangeableDocument.Actions;

/// <summary>
/// An action that ends the open change when that change is of its kind.
/// </summary>
public interface IEndChangeAction
{
    bool IsChangeTypeMatching(Change change);
}
