// Stand-in for the outside Drawie.Numerics library, which no registry here serves: only the
// integer vector that the document actions carry.
namespace Drawie.Numerics;

/// <summary>
/// A point or size in whole pixels.
/// </summary>
public readonly record struct VecI(int X, int Y);
