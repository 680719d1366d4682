/*
 * Records a brightness change. The constructor fixes every setting and the stroke's first point,
 * and Update only appends later points, so the settings never change after creation.
 */
using Drawie.Numerics;

namespace DravaVel.ChangeableDocument.Changes.Drawing;

/// <summary>
/// Brightens or darkens a layer along a stroke; the stroke grows by each updated position.
/// </summary>
public class ChangeBrightness_UpdateableChange : UpdateableChange
{
    private readonly List<VecI> stroke;

    public ChangeBrightness_UpdateableChange(Guid layerGuid, VecI pos, float correctionFactor, int strokeWidth, bool square, bool repeat, int frame)
    {
        LayerGuid = layerGuid;
        stroke = new List<VecI> { pos };
        CorrectionFactor = correctionFactor;
        StrokeWidth = strokeWidth;
        Square = square;
        Repeat = repeat;
        Frame = frame;
    }

    public Guid LayerGuid { get; }
    public IReadOnlyList<VecI> Stroke => stroke;
    public float CorrectionFactor { get; }
    public int StrokeWidth { get; }
    public bool Square { get; }
    public bool Repeat { get; }
    public int Frame { get; }

    /// <summary>
    /// Positions are appended as given, duplicates included, and the stroke is never empty.
    /// </summary>
    public void Update(VecI pos) => stroke.Add(pos);
}
