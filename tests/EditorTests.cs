/*
 * Drives the level editor through TestGame's scripted input on the shared game scene, then checks
 * dot positions, the background line and the text written to export.txt. Buttons and toggles are
 * reached by object name, and drags go through screen pixels from TestGame.Pixel. Each test that
 * turns an editor mode on calls Restore in finally, so a failed assertion still leaves edit, snap
 * and draw modes off and no export file.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EditorTests
{
    static P3_GameManager Gm
    {
        get { return GameScene.GameManager; }
    }

    [Fact]
    public void EditModeDragsADotWithAndWithoutSnapAndExportsIt()
    {
        TestGame.NewPlayer();
        TestGame.OpenStage(0, 0);
        // The culture is saved so that it can be put back; the finally block restores it even if
        // the export throws.
        CultureInfo culture = CultureInfo.CurrentCulture;
        try
        {
            TestGame.Run("click EditToggle");
            Assert.True(Gm._isEditMode);
            Assert.All(Object.FindObjectsOfType<DragObject>(), drag => Assert.True(drag.enabled));
            DotsManager dot = Object.FindObjectsOfType<DotsManager>().Single(d => d._index == 2);
            // The drag starts on dot 2 at (0, 2), and with snap off the dot lands exactly where
            // the pointer is released.
            Drag(new Vector3(0, 2), new Vector3(1.25f, 0.75f));
            Assert.Equal(1.25f, dot.transform.position.x, 3);
            Assert.Equal(0.75f, dot.transform.position.y, 3);
            Assert.Equal(0.75f, Gm._lineBg.GetComponent<LineRenderer>().GetPosition(2).y, 3);
            // A locale that writes 1,25 still exports 1.25.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            TestGame.Run("click ExportModifyBtn");
            CultureInfo.CurrentCulture = culture;
            // Only the third coordinate pair changes from the stage's numbers, and it is the
            // dragged dot's pair.
            Assert.Equal("1,1,1,4,-2,-2,2,-2,1.25,0.75,-2,-2,", File.ReadAllText("export.txt"));
            TestGame.Run("click SnapToggle", "pick SnapDropdown 1");
            // Snap option 1 turns (0.75, 1.25) into (1, 1), so the dot lands on whole units.
            Drag(new Vector3(1.25f, 0.75f), new Vector3(0.75f, 1.25f));
            Assert.Equal(new Vector2(1, 1), (Vector2)dot.transform.position);
            TestGame.Run("click ExportModifyBtn");
            Assert.Equal("1,1,1,4,-2,-2,2,-2,1,1,-2,-2,", File.ReadAllText("export.txt"));
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
            Restore();
        }
        // Checked after Restore, because turning EditToggle off must also disable every
        // DragObject.
        Assert.False(Gm._isEditMode);
        Assert.All(Object.FindObjectsOfType<DragObject>(), drag => Assert.False(drag.enabled));
    }

    // A dot shown while editing must be draggable too, not only the dots shown when edit mode began.
    [Fact]
    public void DotsShownInEditModeCanBeDragged()
    {
        TestGame.NewPlayer();
        TestGame.Player._levelInfo[0].unLockedStageNum = 7;
        TestGame.OpenStage(0, 0);
        try
        {
            TestGame.Run("click EditToggle");
            // Stage index 7 needs unLockedStageNum 7 to open, and its dots are created after edit
            // mode began.
            TestGame.OpenStage(0, 7);
            Assert.All(Object.FindObjectsOfType<DragObject>(), drag => Assert.True(drag.enabled));
        }
        finally
        {
            Restore();
        }
    }

    [Fact]
    public void DrawOnAnyDotsRecordsThePathAndExportsIt()
    {
        TestGame.NewPlayer();
        TestGame.OpenStage(0, 0);
        try
        {
            TestGame.Run("click DrawAnyDotsToggle");
            Vector3 a = new Vector3(-2, -2);
            Vector3 b = new Vector3(2, -2);
            TestGame.Draw(new[] { a, b, new Vector3(0, -0.5f), b, a, new Vector3(0, 2) });
            TestGame.Run("click ExportBtn");
            // Of the drawn points, (0, -0.5) is not a dot and the second visit to b leaves no
            // entry, so the export lists a, b, a and (0, 2).
            Assert.Equal("1,1,1,4,-2,-2,2,-2,-2,-2,0,2,", File.ReadAllText("export.txt"));
        }
        finally
        {
            Restore();
        }
    }

    [Fact]
    public void ShowNumShowsEveryLabelAndDebugLineToggles()
    {
        TestGame.NewPlayer();
        TestGame.OpenStage(0, 0);
        DotsManager[] dots = Object.FindObjectsOfType<DotsManager>();
        TestGame.Run("click ShowNumBtn");
        bool[] shown = dots.Select(d => d._text.gameObject.activeSelf).ToArray();
        foreach (DotsManager dot in dots)
        {
            // The labels are hidden again before asserting, so a failure does not leave them
            // shown.
            dot._text.gameObject.SetActive(false);
        }
        Assert.Equal(new[] { true, true, true }, shown);
        TestGame.Run("click DebugLineToggle");
        Assert.True(TestGame.IsOpen(Gm._debugLine));
        TestGame.Run("click DebugLineToggle");
        Assert.False(TestGame.IsOpen(Gm._debugLine));
    }

    static void Drag(Vector3 from, Vector3 to)
    {
        TestGame.Run("down " + TestGame.Pixel(from), "move " + TestGame.Pixel(to), "up");
    }

    // Every editor toggle off, snap step 0, no export file, the board redrawn.
    static void Restore()
    {
        foreach (string name in new[] { "EditToggle", "SnapToggle", "DrawAnyDotsToggle" })
        {
            GameObject.Find(name).GetComponent<Toggle>().isOn = false;
        }
        TestGame.Run("pick SnapDropdown 0", "click ReDrawBtn");
        File.Delete("export.txt");
    }
}
