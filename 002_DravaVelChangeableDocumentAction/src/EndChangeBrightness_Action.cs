/*
 * Marks the end of a brightness stroke, matching a change only when it is a
 * ChangeBrightness_UpdateableChange.
 */
using DravaVel.ChangeableDocument.Changes;
using DravaVel.ChangeableDocument.Changes.Drawing;

namespace DravaVel.ChangeableDocument.Actions.Generated;

public record EndChangeBrightness_Action : IEndChangeAction
{
    bool IEndChangeAction.IsChangeTypeMatching(Change change) =>
        change is ChangeBrightness_UpdateableChange;
}
