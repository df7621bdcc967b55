/*
 * UI tests for the command property dialogs, run in the shared server collection and using
 * ServerFixture's Find to reach controls by name. DlgCmd.create picks a dialog type from the
 * commands passed. Each test opens a dialog without blocking, changes its controls, clicks OK
 * through Ok, and checks what was written back to the models. With several commands, only fields
 * whose check box is ticked are written, and to all of them. The last test drives the button
 * property dialog through a panel controller and a button handle, then reopens it read-only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MELVOBEX;
using MELVOBEX.Model.Val;
using Xunit;
using static MELVOBEX.Tests.ServerFixture;
using Panel = MELVOBEX.Model.Val.Panel;

namespace MELVOBEX.Tests
{
    [Collection("server")]
    public class DialogTests
    {
        /// <summary>
        /// Show rather than ShowDialog, so the test keeps running and can set fields before
        /// clicking OK.
        /// </summary>
        static DlgCmd Open(params Command[] models)
        {
            var dlg = DlgCmd.create(models.ToList());
            dlg.Show();
            return dlg;
        }

        static void Ok(Form dlg)
        {
            // PerformClick runs the same handler as a user's click; the assertion fails if the
            // dialog rejected the input.
            Find<Button>(dlg, "btnOK").PerformClick();
            Assert.Equal(DialogResult.OK, dlg.DialogResult);
        }

        [Fact]
        public void CreatePicksTheDialogByTheCommandsType()
        {
            // An empty list gives null rather than a dialog.
            Assert.Null(DlgCmd.create(new List<Command>()));
            Assert.IsType<DlgCmdInfrared>(DlgCmd.create(new List<Command> { new Infrared() }));
            Assert.IsType<DlgCmdKeyboard>(DlgCmd.create(new List<Command> { new KeyEvent() }));
            Assert.IsType<DlgExtApp>(DlgCmd.create(new List<Command> { new ExtApp() }));
            Assert.IsType<DlgMagicPacket>(DlgCmd.create(new List<Command> { new MagicPacket { Arg = "" } }));
        }

        [Fact]
        public void InfraredDialogWritesPortAndOutPortAndOnlyTickedFieldsOfSeveral()
        {
            var one = new Infrared { Name = "Amp", PortName = "/dev/ttyS0", OutPort = 1 };
            var dlg = Open(one);
            Assert.Equal("Amp", Find<TextBox>(dlg, "textName").Text);
            Find<ComboBox>(dlg, "comboBoxPortName").Text = "/tmp/ir";
            Find<RadioButton>(dlg, "radioOutPort4").Checked = true;
            Ok(dlg);
            Assert.Equal("/tmp/ir", one.PortName);
            Assert.Equal(4, one.OutPort);

            var a = new Infrared { Name = "A", PortName = "/dev/ttyS0", OutPort = 1 };
            var b = new Infrared { Name = "B", PortName = "/dev/ttyS1", OutPort = 2 };
            dlg = Open(a, b);
            // With two commands, the port check box starts unticked and its combo disabled, so the
            // port text typed below is not written.
            Assert.False(Find<CheckBox>(dlg, "chkSerialPort").Checked);
            Assert.False(Find<ComboBox>(dlg, "comboBoxPortName").Enabled);
            Find<CheckBox>(dlg, "chkOutPort").Checked = true;
            Find<ComboBox>(dlg, "comboBoxPortName").Text = "/tmp/other";
            Find<RadioButton>(dlg, "radioOutPort3").Checked = true;
            Ok(dlg);
            Assert.Equal(new[] { "A", "B" }, new[] { a.Name, b.Name });
            Assert.Equal(new[] { "/dev/ttyS0", "/dev/ttyS1" }, new[] { a.PortName, b.PortName });
            // Names and ports stay as they were; only the ticked output port reaches both
            // commands.
            Assert.Equal(new[] { 3, 3 }, new[] { a.OutPort, b.OutPort });
        }

        [Fact]
        public void KeyboardDialogWritesWindowAndKeysWithModifiers()
        {
            var key = new KeyEvent { Name = "Play", WindowClass = "Player", WindowTitle = "Movie", UseTitle = true };
            var space = new CShortcutKeyConfig();
            space.Assign(Keys.Space);
            key.Keys.Add(space);
            var dlg = Open(key);
            Assert.Equal(1, Find<ListBox>(dlg, "listKeys").Items.Count);
            Find<TextBox>(dlg, "textName").Text = "Pause";
            Find<TextBox>(dlg, "textClass").Text = "Mplayer";
            Find<CheckBox>(dlg, "chkTitle").Checked = false;
            // KeysConverter gives the key text, and the asserted result shows Control+Shift+P
            // arriving intact.
            Find<TextBox>(dlg, "textKey").Text = new KeysConverter().ConvertToString(Keys.Control | Keys.Shift | Keys.P);
            Find<Button>(dlg, "btnAdd").PerformClick();
            Ok(dlg);
            Assert.Equal("Pause", key.Name);
            Assert.Equal("Mplayer", key.WindowClass);
            Assert.False(key.UseTitle);
            // The existing Space stays first, and the added key follows it.
            Assert.Equal(new[] { Keys.Space, Keys.Control | Keys.Shift | Keys.P }, key.Keys.Select(k => (Keys)k).ToArray());
        }

        [Fact]
        public void ExtAppAndMagicPacketDialogsWriteTheirFields()
        {
            var app = new ExtApp { Name = "Notes", Path = "/bin/echo", Arg = "hi" };
            var dlg = Open(app);
            Find<TextBox>(dlg, "textPath").Text = "/bin/true";
            Find<TextBox>(dlg, "textArg").Text = "-x";
            Ok(dlg);
            Assert.Equal(new[] { "/bin/true", "-x" }, new[] { app.Path, app.Arg });

            var wake = new MagicPacket { Name = "Wake", Host = "pc1", Arg = "001A2B3C4D5E" };
            dlg = Open(wake);
            // Arg holds the MAC as 12 hex digits, one box per byte counted from zero, so
            // 001A2B3C4D5E puts 2B in mac2.
            Assert.Equal("2B", Find<TextBox>(dlg, "mac2").Text);
            Find<TextBox>(dlg, "textHost").Text = "pc2";
            Find<TextBox>(dlg, "mac5").Text = "FF";
            Ok(dlg);
            Assert.Equal("pc2", wake.Host);
            // Changing mac5 to FF rewrites only the last byte: 5E becomes FF.
            Assert.Equal("001A2B3C4DFF", wake.Arg);
        }

        [Fact]
        public void ButtonPropertyDialogChangesLabelShortcutAndKeywordsThroughThePanel()
        {
            var ctrl = new ClientController();
            var panel = new Panel { Name = "Living" };
            panel.Commands.Add(new CommandButton { command = "TV on", label = "On", geometory = new Geometory(), ShortcutKey = new CShortcutKeyConfig(), Keywords = new string[0] });
            var ctrlPanel = ctrl.GetCtrl(panel);
            var buttons = new List<Button>();
            ctrlPanel.LoadButtons(buttons);
            // The loaded button's handle identifies it to the dialog and to the panel controller's
            // getters.
            var handle = buttons[0].Handle;

            var dlg = new DlgCommandButtonProperty(ctrlPanel, handle);
            dlg.Show();
            Assert.Equal("TV on", Find<TextBox>(dlg, "textName").Text);
            Find<TextBox>(dlg, "textLabel").Text = "Power";
            Find<CheckBox>(dlg, "checkShortcut").Checked = true;
            var modifiers = Find<CheckedListBox>(dlg, "chkListModifier");
            modifiers.SetItemChecked(modifiers.Items.IndexOf("Ctrl"), true);
            Find<ComboBox>(dlg, "comboKey").SelectedItem = Keys.F5;
            Find<TextBox>(dlg, "textKeywords").Lines = new[] { "tv", "power" };
            Ok(dlg);
            Assert.Equal("Power", ctrlPanel.GetButtonLabel(handle));
            // Ctrl ticked in the modifier list and F5 in the combo combine into Control | F5.
            Assert.Equal(Keys.Control | Keys.F5, ctrlPanel.GetButtonShortcut(handle));
            Assert.Equal(new[] { "tv", "power" }, ctrlPanel.GetKeywords(handle));

            // A panel that is not editable shows the shortcut without letting it change.
            dlg = new DlgCommandButtonProperty(ctrlPanel, handle);
            // SetEditable comes before Show; the saved shortcut is shown, but the key combo is
            // disabled.
            dlg.SetEditable(false);
            dlg.Show();
            Assert.True(Find<CheckBox>(dlg, "checkShortcut").Checked);
            Assert.Equal(Keys.F5, Find<ComboBox>(dlg, "comboKey").SelectedItem);
            Assert.False(Find<ComboBox>(dlg, "comboKey").Enabled);
            // Closed directly, because this dialog is never confirmed.
            dlg.Close();
        }
    }
}
