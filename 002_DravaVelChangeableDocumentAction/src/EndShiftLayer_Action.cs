/*
 * Ends a layer shift; the record holds no data and its type check accepts only a
 * ShiftLayer_UpdateableChange.
 */
using ChunkyImageLib.DataHolders;
using DravaVel.ChangeableDocument.Changes;
using DravaVel.ChangeableDocument.Changes.Drawing;

namespace DravaVel.ChangeableDocument.Actions.Generated;

#nullable enable
public record EndShiftLayer_Action : IEndChangeAction
{
    bool IEndChangeAction.IsChangeTypeMatching(Change change) => change is ShiftLayer_UpdateableChange;
}
#nullable disable
