using ChunkyImageLib.DataHolders;

namespace DravaVel.ChangeableDocument.Changes.Drawing;

/// <summary>
/// Moves the selected area of some members to new corners; each update replaces the corners and
/// whether the original stays.
/// </summary>
public class TransformSelectedArea_UpdateableChange : UpdateableChange
{
    public TransformSelectedArea_UpdateableChange(IEnumerable<Guid> membersToTransform, ShapeCorners corners, bool keepOriginal, bool transformMask)
    {
        MembersToTransform = membersToTransform;
        Corners = corners;
        KeepOriginal = keepOriginal;
        TransformMask = transformMask;
    }

    public IEnumerable<Guid> MembersToTransform { get; }
    public ShapeCorners Corners { get; private set; }
    public bool KeepOriginal { get; private set; }
    public bool TransformMask { get; }

    public void Update(ShapeCorners corners, bool keepOriginal)
    {
        Corners = corners;
        KeepOriginal = keepOriginal;
    }
}
