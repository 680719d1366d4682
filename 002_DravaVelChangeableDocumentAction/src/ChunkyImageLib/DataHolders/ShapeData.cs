using Drawie.Numerics;

namespace ChunkyImageLib.DataHolders;

/// <summary>
/// A rectangle's place and size.
/// </summary>
public record ShapeData(VecI Pos, VecI Size);
