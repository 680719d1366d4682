/*
 * Drives a rectangle drawing: one action creates a DrawRectangle_UpdateableChange, later ones feed
 * it new shape data, and the type check pairs actions with that change.
 */
using System;
using ChunkyImageLib.DataHolders;
using DravaVel.ChangeableDocument.Changes;
using DravaVel.ChangeableDocument.Changes.Drawing;


namespace DravaVel.ChangeableDocument.Actions.Generated;

#nullable enable
public record DrawRectangle_Action(Guid MemberGuid, ShapeData Rectangle, bool DrawOnMask) : IStartOrUpdateChangeAction
{
    UpdateableChange IStartOrUpdateChangeAction.CreateCorrespondingChange()
    {
        // The member and mask flag are set only here; later updates replace just the rectangle.
        return new DrawRectangle_UpdateableChange(MemberGuid, Rectangle, DrawOnMask);
    }

    void IStartOrUpdateChangeAction.UpdateCorrespodingChange(UpdateableChange change)
    {
        ((DrawRectangle_UpdateableChange)change).Update(Rectangle);
    }

    bool IStartOrUpdateChangeAction.IsChangeTypeMatching(Change change)
    {
        return change is DrawRectangle_UpdateableChange;
    }
}
#nullable disable
