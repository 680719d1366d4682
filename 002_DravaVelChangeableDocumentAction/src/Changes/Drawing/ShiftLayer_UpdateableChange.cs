namespace DravaVel.ChangeableDocument.Changes.Drawing;

/// <summary>
/// Shifts a layer; this version has no start action for it, only the end action that closes it.
/// </summary>
public class ShiftLayer_UpdateableChange : UpdateableChange
{
}
