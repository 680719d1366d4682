using ChunkyImageLib.DataHolders;

namespace DravaVel.ChangeableDocument.Changes.Drawing;

/// <summary>
/// Draws a rectangle on a member, or on its mask; each update replaces the rectangle.
/// </summary>
public class DrawRectangle_UpdateableChange : UpdateableChange
{
    public DrawRectangle_UpdateableChange(Guid memberGuid, ShapeData rectangle, bool drawOnMask)
    {
        MemberGuid = memberGuid;
        Rectangle = rectangle;
        DrawOnMask = drawOnMask;
    }

    public Guid MemberGuid { get; }
    public ShapeData Rectangle { get; private set; }
    public bool DrawOnMask { get; }

    public void Update(ShapeData rectangle) => Rectangle = rectangle;
}
