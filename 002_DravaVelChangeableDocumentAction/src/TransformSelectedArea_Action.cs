/*
 * Drives a transform of the selected area across the listed members: one action creates a
 * TransformSelectedArea_UpdateableChange, later ones pass new corners and the keep-original flag
 * into it.
 */
using System;
using System.Collections.Generic;
using ChunkyImageLib.DataHolders;
using DravaVel.ChangeableDocument.Changes;
using DravaVel.ChangeableDocument.Changes.Drawing;


namespace DravaVel.ChangeableDocument.Actions.Generated;

#nullable enable
public record TransformSelectedArea_Action(IEnumerable<Guid> MembersToTransform, ShapeCorners Corners, bool KeepOriginal, bool TransformMask) : IStartOrUpdateChangeAction
{
    UpdateableChange IStartOrUpdateChangeAction.CreateCorrespondingChange()
    {
        // The member list and mask flag are set only here; later updates cannot change them.
        return new TransformSelectedArea_UpdateableChange(MembersToTransform, Corners, KeepOriginal, TransformMask);
    }

    void IStartOrUpdateChangeAction.UpdateCorrespodingChange(UpdateableChange change)
    {
        ((TransformSelectedArea_UpdateableChange)change).Update(Corners, KeepOriginal);
    }

    bool IStartOrUpdateChangeAction.IsChangeTypeMatching(Change change)
    {
        return change is TransformSelectedArea_UpdateableChange;
    }
}
#nullable disable
