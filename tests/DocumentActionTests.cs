/*
 * Unit tests for the generated document actions and their changes. Apply stands in for the
 * document's handling of start actions. Each test starts a change, updates it with an action whose
 * settings all differ, then checks which fields the update took. Brightness only grows its stroke,
 * a rectangle takes the new shape, and the transform takes the new corners and KeepOriginal; the
 * rest stay from the first action. The last test checks that each action matches only its own kind
 * of change.
 */
using ChunkyImageLib.DataHolders;
using DravaVel.ChangeableDocument.Actions;
using DravaVel.ChangeableDocument.Actions.Generated;
using DravaVel.ChangeableDocument.Changes;
using DravaVel.ChangeableDocument.Changes.Drawing;
using Drawie.Numerics;
using Xunit;

namespace Libraries.Tests;

public class DocumentActionTests
{
    /// <summary>
    /// Plays the document's part: updates the open change when the action matches it, else starts
    /// the action's change.
    /// </summary>
    private static UpdateableChange Apply(IStartOrUpdateChangeAction action, UpdateableChange open)
    {
        // With no open change, a new one is always created.
        if (open is not null && action.IsChangeTypeMatching(open))
        {
            action.UpdateCorrespodingChange(open);
            return open;
        }

        return action.CreateCorrespondingChange();
    }

    private static readonly ShapeCorners Square = new(new VecI(0, 0), new VecI(4, 0), new VecI(4, 4), new VecI(0, 4));

    [Fact]
    public void Brightness_stroke_grows_by_each_position_and_keeps_its_first_settings()
    {
        var layer = Guid.NewGuid();
        var change = Apply(new ChangeBrightness_Action(layer, new VecI(1, 1), 5f, 3, true, false, 2), null);
        // Layer, factor, width and flags all differ here, yet only the position reaches the
        // change.
        change = Apply(new ChangeBrightness_Action(Guid.NewGuid(), new VecI(2, 3), -9f, 8, false, true, 7), change);

        var brightness = Assert.IsType<ChangeBrightness_UpdateableChange>(change);
        Assert.Equal([new VecI(1, 1), new VecI(2, 3)], brightness.Stroke);
        Assert.Equal((layer, 5f, 3, true, false, 2), (brightness.LayerGuid, brightness.CorrectionFactor, brightness.StrokeWidth, brightness.Square, brightness.Repeat, brightness.Frame));
        Assert.True(((IEndChangeAction)new EndChangeBrightness_Action()).IsChangeTypeMatching(change));
    }

    [Fact]
    public void Rectangle_is_replaced_by_each_update()
    {
        var member = Guid.NewGuid();
        var redrawn = new ShapeData(new VecI(5, 5), new VecI(2, 8));
        var change = Apply(new DrawRectangle_Action(member, new ShapeData(new VecI(0, 0), new VecI(3, 3)), true), null);
        // Only the shape comes from this update; the member and a DrawOnMask of true stay from the
        // first action.
        change = Apply(new DrawRectangle_Action(Guid.NewGuid(), redrawn, false), change);

        var rectangle = Assert.IsType<DrawRectangle_UpdateableChange>(change);
        Assert.Equal((member, redrawn, true), (rectangle.MemberGuid, rectangle.Rectangle, rectangle.DrawOnMask));
        Assert.True(((IEndChangeAction)new EndDrawRectangle_Action()).IsChangeTypeMatching(change));
    }

    [Fact]
    public void Transform_replaces_corners_and_keep_original_only()
    {
        Guid[] members = [Guid.NewGuid()];
        var moved = Square with { TopLeft = new VecI(-2, -2) };
        var change = Apply(new TransformSelectedArea_Action(members, Square, false, true), null);
        change = Apply(new TransformSelectedArea_Action([Guid.NewGuid()], moved, true, false), change);

        var transform = Assert.IsType<TransformSelectedArea_UpdateableChange>(change);
        // Tuple equality compares the array by reference, so the change is expected to hold the
        // array passed first. KeepOriginal true comes from the update, and TransformMask true from
        // the start.
        Assert.Equal((members, moved, true, true), (transform.MembersToTransform, transform.Corners, transform.KeepOriginal, transform.TransformMask));
        Assert.True(((IEndChangeAction)new EndTransformSelectedArea_Action()).IsChangeTypeMatching(change));
    }

    [Fact]
    public void Shift_layer_end_action_ends_a_shift_layer_change()
    {
        Assert.True(((IEndChangeAction)new EndShiftLayer_Action()).IsChangeTypeMatching(new ShiftLayer_UpdateableChange()));
    }

    [Fact]
    public void Actions_refuse_another_kinds_change()
    {
        // The three arrays line up by index, one kind per index. Shift layer has only an end
        // action, so starts is one shorter and its check is skipped for the last index.
        IStartOrUpdateChangeAction[] starts =
        [
            new ChangeBrightness_Action(Guid.NewGuid(), new VecI(0, 0), 1f, 1, false, false, 0),
            new DrawRectangle_Action(Guid.NewGuid(), new ShapeData(new VecI(0, 0), new VecI(1, 1)), false),
            new TransformSelectedArea_Action([], Square, false, false),
        ];
        IEndChangeAction[] ends =
            [new EndChangeBrightness_Action(), new EndDrawRectangle_Action(), new EndTransformSelectedArea_Action(), new EndShiftLayer_Action()];
        UpdateableChange[] changes = [.. starts.Select(s => s.CreateCorrespondingChange()), new ShiftLayer_UpdateableChange()];

        for (var i = 0; i < changes.Length; i++)
        {
            for (var j = 0; j < changes.Length; j++)
            {
                if (i < starts.Length)
                {
                    // Matching only on the diagonal means every action accepts its own kind of
                    // change and refuses the others.
                    Assert.Equal(i == j, starts[i].IsChangeTypeMatching(changes[j]));
                }

                Assert.Equal(i == j, ends[i].IsChangeTypeMatching(changes[j]));
            }
        }
    }
}
