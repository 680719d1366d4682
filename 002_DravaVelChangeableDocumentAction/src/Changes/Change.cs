namespace DravaVel.ChangeableDocument.Changes;

/// <summary>
/// A change made to the document.
/// </summary>
public abstract class Change
{
}
