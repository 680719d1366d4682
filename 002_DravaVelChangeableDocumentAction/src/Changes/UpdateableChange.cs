namespace DravaVel.ChangeableDocument.Changes;

/// <summary>
/// A change that stays open while later actions of its kind update it, until an end action closes
/// it.
/// </summary>
public abstract class UpdateableChange : Change
{
}
