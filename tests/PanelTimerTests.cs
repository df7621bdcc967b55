/*
 * Drives panel, timer and macro controllers through the shared server fixture, so sends reach the
 * running server and show up in the infrared unit's log through Transmits. The panel test places
 * buttons by pixel position, then checks grid cells, overlap tests and shortcut dispatch. The
 * timer test counts transmits over a timed run. The form test opens FormTimer and FormMacro and
 * reads or drives their controls by name. Each send count is taken relative to the transmits
 * already logged, because the fixture and its log are shared with other test classes.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MELVOBEX.Model.Val;
using Xunit;
using Panel = MELVOBEX.Model.Val.Panel;
using Timer = MELVOBEX.Model.Val.Timer;
using TimeSpan = MELVOBEX.Model.Val.TimeSpan;

namespace MELVOBEX.Tests
{
    [Collection("server")]
    public class PanelTimerTests
    {
        readonly ServerFixture f;
        public PanelTimerTests(ServerFixture fixture) { f = fixture; }

        /// <summary>
        /// Builds a WinForms button with the given pixel bounds. Its Name is what the panel
        /// records: "TV off" names a command and "Evening" a macro in the fixture's settings.
        /// </summary>
        static Button Place(int x, int y, int width, int height, string name) => new Button { Location = new Point(x, y), Size = new Size(width, height), Name = name };

        [Fact]
        public void PanelKeepsButtonsInGridCellsWithoutOverlapAndDispatchesShortcuts()
        {
            var panel = new Panel { Name = "Kitchen" };
            var ctrl = f.Server.GetCtrl(panel);
            var tv = Place(50, 30, 69, 23, "TV off");
            Assert.True(ctrl.AddCommandButton(tv));
            // The expected cells match the pixel values divided by 23 with the fraction dropped:
            // 50/23 gives 2, 30/23 gives 1, 69/23 gives 3 and 23/23 gives 1.
            Assert.Equal(new Point(2, 1), panel.Commands[0].geometory.Pos);
            Assert.Equal(new Size(3, 1), panel.Commands[0].geometory.Size);
            tv.Location = new Point(100, 80);
            Assert.True(ctrl.MoveButton(tv));
            // After the move to (100, 80), the same arithmetic gives (4, 3), so the button now
            // covers cells 4 to 6 of row 3.
            Assert.Equal(new Point(4, 3), panel.Commands[0].geometory.Pos);

            // Cells 6 to 7 overlap the moved button at cell 6 and are refused, while cells 7 to 8
            // sit beside it and pass. Passing the button's own handle lets a geometry overlap that
            // button's current place.
            Assert.False(ctrl.TestGeometory(null, new Geometory { Pos = new Point(6, 3), Size = new Size(2, 1) }));
            Assert.True(ctrl.TestGeometory(null, new Geometory { Pos = new Point(7, 3), Size = new Size(2, 1) }));
            Assert.True(ctrl.TestGeometory(tv.Handle, new Geometory { Pos = new Point(5, 3), Size = new Size(3, 1) }));

            var evening = Place(0, 0, 69, 23, "Evening");
            ctrl.AddMacroButton(evening);
            ctrl.SetButtonShortcut(tv.Handle, Keys.Control | Keys.T);
            ctrl.SetButtonShortcut(evening.Handle, Keys.Alt | Keys.E);
            // Counts start from the current log length because earlier tests have already
            // transmitted on the shared unit.
            int sent = f.Transmits().Length;
            // A bare T does not match the Control+T shortcut, so nothing runs.
            Assert.False(ctrl.ExecuteShortcutKey(Keys.T));
            Assert.True(ctrl.ExecuteShortcutKey(Keys.Control | Keys.T));
            // Control+T runs TV off, which makes one transmit.
            Assert.True(ServerFixture.WaitFor(() => f.Transmits().Length == sent + 1));
            Assert.True(ctrl.ExecuteShortcutKey(Keys.Alt | Keys.E));
            // Alt+E runs the fixture's Evening macro, whose two send steps bring the total to
            // three.
            Assert.True(ServerFixture.WaitFor(() => f.Transmits().Length == sent + 3));
        }

        [Fact]
        public void TimerSendsThroughTheServerUntilItsRepeatsAreDone()
        {
            // The timer starts after 1 second and repeats every second for 3 seconds. The test
            // expects three transmits of TV off, which the fixture puts on port 1.
            var timer = new Timer { Name = "Soon", Command = "TV off", TimeRelative = true, WaitTime = new TimeSpan(0, 0, 1), EnableRepeat = true, Repeat = new TimeSpan(0, 0, 1), EnableDuration = true, Duration = new TimeSpan(0, 0, 3) };
            int sent = f.Transmits().Length;
            Assert.True(f.Server.GetCtrl(timer).Execute());
            // Waits for the timer's worker thread to end before counting, with a 15-second limit.
            Assert.True(timer.m_worker.Join(15000));
            Assert.True(ServerFixture.WaitFor(() => f.Transmits().Length == sent + 3));
            // Waits a further 1.5 seconds so that any extra repeat would appear before the exact
            // list is checked.
            System.Threading.Thread.Sleep(1500);
            Assert.Equal(Enumerable.Repeat("port=1", 3), f.Transmits().Skip(sent));
            Assert.Contains(f.Log, l => l == "Timer[Soon] Waiting... completed.");
            Assert.False(timer.IsWorking());

            // A duration shorter than the repeat sends once and ends.
            timer.Repeat = new TimeSpan(0, 0, 2);
            timer.Duration = new TimeSpan(0, 0, 1);
            // The same timer object runs again, so Execute must succeed after its earlier worker
            // has ended.
            Assert.True(f.Server.GetCtrl(timer).Execute());
            Assert.True(timer.m_worker.Join(15000));
            Assert.True(ServerFixture.WaitFor(() => f.Transmits().Length == sent + 4));
        }

        [Fact]
        public void TimerFormClampsStoredHoursAndMacroFormReordersByDrag()
        {
            // A 30-hour wait is stored as is; the form is expected to show it clamped to 23 in its
            // hour box.
            var timer = new Timer { Name = "Long", WaitTime = new TimeSpan(30, 0, 0) };
            var form = new FormTimer(f.Server.GetCtrl(timer), f.Server);
            form.Show();
            Assert.Equal(23, ServerFixture.Find<NumericUpDown>(form, "numAfterHour").Value);
            form.Close();

            var macro = new Macro { Name = "Order" };
            foreach (var name in new[] { "A", "B", "C" }) macro.Commands.Add(name);
            var macroForm = new FormMacro(f.Server.GetCtrl(macro));
            macroForm.Show();
            var list = ServerFixture.Find<ListBox>(macroForm, "listCommands");
            list.SetSelected(0, true);
            // The drop point is two pixels inside item 2's rectangle, converted to screen
            // coordinates as a real drag event would carry it.
            var drop = list.PointToScreen(list.GetItemRectangle(2).Location + new Size(2, 2));
            var args = new DragEventArgs(new DataObject(list.SelectedItems), 0, drop.X, drop.Y, DragDropEffects.All, DragDropEffects.Move);
            // OnDragDrop is protected on Control, so it is called through reflection to simulate
            // the drop without a mouse.
            typeof(Control).GetMethod("OnDragDrop", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(list, new object[] { args });
            // Dropping A onto C's place gives B, A, C, and the assertion reads that order from the
            // macro's own Commands.
            Assert.Equal(new object[] { "B", "A", "C" }, macro.Commands);
            macroForm.Close();
        }
    }
}
