/*
 * Plays a fixed list of actions through the document's role. A start-or-update action updates the
 * open change when it matches; otherwise it creates a new change that replaces the open one. An
 * end action clears the open change only when it matches, and the open change is printed through
 * its public properties after each action. Traced here, the three brightness actions build one
 * change with a three-point stroke, which the next end action closes. EndShiftLayer matches
 * nothing while the transform is open, and the last action closes the transform.
 */
using System.Collections;
using ChunkyImageLib.DataHolders;
using DravaVel.ChangeableDocument.Actions;
using DravaVel.ChangeableDocument.Actions.Generated;
using DravaVel.ChangeableDocument.Changes;
using Drawie.Numerics;

// The document's part and no more: it keeps the open change and hands each action to it.
var layer = Guid.NewGuid();
var square = new ShapeCorners(new VecI(0, 0), new VecI(10, 0), new VecI(10, 10), new VecI(0, 10));
object[] actions =
[
    new ChangeBrightness_Action(layer, new VecI(1, 1), 10f, 3, false, false, 0),
    new ChangeBrightness_Action(layer, new VecI(2, 2), 10f, 3, false, false, 0),
    new ChangeBrightness_Action(layer, new VecI(3, 4), 10f, 3, false, false, 0),
    new EndChangeBrightness_Action(),
    new DrawRectangle_Action(layer, new ShapeData(new VecI(5, 5), new VecI(4, 2)), false),
    new DrawRectangle_Action(layer, new ShapeData(new VecI(6, 5), new VecI(8, 6)), false),
    new EndDrawRectangle_Action(),
    new TransformSelectedArea_Action([layer], square, false, false),
    new TransformSelectedArea_Action([layer], square with { TopRight = new VecI(14, -2) }, true, false),
    new EndShiftLayer_Action(),
    new EndTransformSelectedArea_Action(),
];

UpdateableChange open = null;
foreach (var action in actions)
{
    Console.WriteLine(action.GetType().Name);
    if (action is IStartOrUpdateChangeAction start)
    {
        if (open is not null && start.IsChangeTypeMatching(open))
        {
            start.UpdateCorrespodingChange(open);
        }
        else
        {
            // A start that does not match replaces any open change without ending it, so that
            // change is dropped.
            open = start.CreateCorrespondingChange();
        }
    }
    else if (action is IEndChangeAction end)
    {
        if (open is not null && end.IsChangeTypeMatching(open))
        {
            Console.WriteLine("  ends the open change");
            open = null;
        }
        else
        {
            Console.WriteLine("  matches no open change");
        }
    }

    Console.WriteLine("  open: " + Describe(open));
}

static string Describe(Change change) => change is null
    ? "none"
    : change.GetType().Name + " { " + string.Join(", ", change.GetType().GetProperties().Select(p => p.Name + " = " + Format(p.GetValue(change)))) + " }";

// Strings are excluded because they are enumerable too, so a stroke prints as its points while
// text prints whole.
static string Format(object value) => value is IEnumerable items and not string
    ? "[" + string.Join(", ", items.Cast<object>()) + "]"
    : value?.ToString();
