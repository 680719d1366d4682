using Drawie.Numerics;

namespace ChunkyImageLib.DataHolders;

/// <summary>
/// The four corners of an area, which need not stay a rectangle once transformed.
/// </summary>
public record ShapeCorners(VecI TopLeft, VecI TopRight, VecI BottomRight, VecI BottomLeft);
