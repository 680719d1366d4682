/*
 * Ends a selected-area transform; the record holds no data and its type check accepts only a
 * TransformSelectedArea_UpdateableChange.
 */
using ChunkyImageLib.DataHolders;
using DravaVel.ChangeableDocument.Changes;
using DravaVel.ChangeableDocument.Changes.Drawing;

namespace DravaVel.ChangeableDocument.Actions.Generated;

#nullable enable
public record EndTransformSelectedArea_Action : IEndChangeAction
{
    bool IEndChangeAction.IsChangeTypeMatching(Change change) => change is TransformSelectedArea_UpdateableChange;
}
#nullable disable
