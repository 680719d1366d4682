/*
 * Describes a brightness stroke on one layer frame: the first action builds the change from all
 * its fields, and matching later ones update it.
 */
using DravaVel.ChangeableDocument.Changes;
using DravaVel.ChangeableDocument.Changes.Drawing;
using Drawie.Numerics;

namespace DravaVel.ChangeableDocument.Actions.Generated;

public record ChangeBrightness_Action(Guid LayerGuid, VecI Pos, float CorrectionFactor, int StrokeWidth, bool Square, bool Repeat, int Frame) : IStartOrUpdateChangeAction
{
    UpdateableChange IStartOrUpdateChangeAction.CreateCorrespondingChange() =>
        new ChangeBrightness_UpdateableChange(LayerGuid, Pos, CorrectionFactor, StrokeWidth, Square, Repeat, Frame);

    /// <summary>
    /// Only Pos reaches the running change; other fields of later actions are ignored.
    /// </summary>
    void IStartOrUpdateChangeAction.UpdateCorrespodingChange(UpdateableChange change) =>
        ((ChangeBrightness_UpdateableChange)change).Update(Pos);

    bool IStartOrUpdateChangeAction.IsChangeTypeMatching(Change change) =>
        change is ChangeBrightness_UpdateableChange;
}
