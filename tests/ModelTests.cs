/*
 * Checks that a ModelSet survives its serialization paths, and that the naming and shortcut-key
 * helpers give the expected values. One test builds a set holding each command kind, a panel, a
 * macro and a timer. It writes the set through Conf to a file, reads it back, and compares the two
 * sets by their serialized XML. Another test feeds hand-written XML straight to
 * ModelSet.Deserialize and reuses one stream for several writes. The remaining tests drive
 * ClientController's name numbering and CShortcutKeyConfig's parsing and XML round trip, without
 * the shared server fixture.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using MELVOBEX;
using MELVOBEX.Model.Val;
using Xunit;
using Panel = MELVOBEX.Model.Val.Panel;
using Timer = MELVOBEX.Model.Val.Timer;

namespace MELVOBEX.Tests
{
    public class ModelTests
    {
        /// <summary>
        /// Serializes the set into a fresh memory stream and fails the test if Serialize returns
        /// false. It returns the bytes as UTF-8 text, so two sets can be compared as whole strings
        /// rather than field by field.
        /// </summary>
        static string Xml(ModelSet set)
        {
            var stream = new MemoryStream();
            Assert.True(set.Serialize(stream));
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        [Fact]
        public void ModelSetComesBackEqualThroughTheSettingsFile()
        {
            var set = new ModelSet();
            var ir = new Infrared { Name = "TV on", PortName = "/dev/pts/9", OutPort = 2 };
            // Fills the infrared data with 240 bytes whose values wrap through the byte cast. For
            // example, b = 37 gives 259, which is stored as 3, so the data is not a simple ramp.
            for (byte b = 0; b < 240; b++) ir.Push((byte)(b * 7));
            var key = new KeyEvent { Name = "Play", WindowClass = "Player", WindowTitle = "Movie", UseTitle = true };
            var shortcut = new CShortcutKeyConfig();
            shortcut.Assign(Keys.P | Keys.Control);
            key.Keys.Add(shortcut);
            set.command.Add(ir);
            set.command.Add(key);
            set.command.Add(new ExtApp { Name = "Notes", Path = "/bin/echo", Arg = "hi" });
            set.command.Add(new MagicPacket { Name = "Wake", Host = "pc1", Arg = "001A2B3C4D5E" });
            var panel = new Panel { Name = "Living" };
            // The command button reuses the key event's shortcut object and names its command by
            // string, so the XML comparison also covers buttons that refer to a command by name.
            panel.Commands.Add(new CommandButton { command = "TV on", label = "On", geometory = new Geometory { Pos = new System.Drawing.Point(1, 2), Size = new System.Drawing.Size(3, 1) }, ShortcutKey = shortcut });
            panel.Macros.Add(new MacroButton { macroName = "Evening", label = "Eve", geometory = new Geometory(), ShortcutKey = new CShortcutKeyConfig() });
            set.panel.Add(panel);
            var macro = new Macro { Name = "Evening" };
            macro.Commands.Add("TV on");
            macro.Commands.Add(new MacroWait());
            macro.Commands.Add("Play");
            set.macro.Add(macro);
            // The timer targets the macro through the "MACRO," prefix and repeats every 15
            // minutes; the last assertion reads this back through Repeat.Minutes.
            var timer = new Timer { Name = "Morning", Command = "MACRO,Evening", TimeRelative = false, EnableRepeat = true, Repeat = new Model.Val.TimeSpan(0, 15, 0) };
            set.timer.Add(timer);

            // Goes through Conf and a real file, not just ModelSet.Serialize, so saving, loading
            // from disk and copying into a new ModelSet are all part of the round trip.
            var path = Path.GetTempFileName();
            var conf = new Conf();
            conf.Serialize(set);
            conf.Save(path);
            var loaded = new Conf();
            Assert.True(loaded.Load(path));
            var back = new ModelSet();
            loaded.Deserialize(back);

            // Equal XML shows nothing was lost or reordered. The checks after it reach into the
            // loaded objects and rely on commands keeping insertion order: infrared at 0, key
            // event at 1, magic packet at 3.
            Assert.Equal(Xml(set), Xml(back));
            Assert.Equal(ir.Get(), ((Infrared)back.command[0]).Get());
            // The stored shortcut is cast back to Keys, so both the modifier and the key must
            // survive the file.
            Assert.Equal(Keys.P | Keys.Control, (Keys)((KeyEvent)back.command[1]).Keys[0]);
            Assert.IsType<MagicPacket>(back.command[3]);
            Assert.IsType<MacroWait>(back.macro[0].Commands[1]);
            Assert.Equal(15, back.timer[0].Repeat.Minutes);
        }

        [Fact]
        public void CompactXmlLosesNoFieldOrStepAndASmallerSetReplacesALargerOne()
        {
            // Hand-written XML with a top-level Name and Description, an infrared command, and a
            // macro whose steps include a Wait and a name this set does not define. It ends with
            // an ExtApp that has only a Name.
            var xml = "<MELVOBEX><Name>Living room</Name><Description>Lights</Description><ModelSet><Infrared><Name>Amp</Name><Data>" + new string('A', 480) + "</Data><PortName>/tmp/ir</PortName><OutPort>2</OutPort></Infrared>"
                + "<Macro><Name>Evening</Name><Commands><Command>Amp</Command><Command>TV on</Command><Wait /><Command>Amp</Command></Commands><Interval>3</Interval></Macro><ExtApp><Name>Notes</Name></ExtApp></ModelSet></MELVOBEX>";
            var stream = new MemoryStream();
            stream.Write(Encoding.UTF8.GetBytes(xml), 0, Encoding.UTF8.GetByteCount(xml));
            var set = new ModelSet();
            Assert.True(set.Deserialize(stream));
            var amp = (Infrared)set.command[0];
            // The macro does not land in the command list: the ExtApp, which comes after it, is
            // command 1.
            Assert.Equal(new object[] { "/tmp/ir", 2, "Notes" }, new object[] { amp.PortName, amp.OutPort, set.command[1].Name });
            // Steps keep their order and count, including the repeated Amp and the undefined "TV
            // on". The Wait step renders as "(Wait)".
            Assert.Equal(new[] { "Amp", "TV on", "(Wait)", "Amp" }, set.macro[0].Commands.Select(c => c.ToString()));
            Assert.Equal(3, set.macro[0].Interval);

            // The same stream is written again and read back, so the top-level name and
            // description must come through a second pass.
            Assert.True(set.Serialize(stream));
            var back = new ModelSet();
            Assert.True(back.Deserialize(stream));
            Assert.Equal(new[] { "Living room", "Lights" }, new[] { back.name, back.description });
            // An empty set is written over the longer document already in the stream, and reading
            // must still succeed. Bytes left past the shorter XML therefore must not break
            // Deserialize.
            Assert.True(new ModelSet().Serialize(stream));
            Assert.True(back.Deserialize(stream));
        }

        [Fact]
        public void NewNamesAreNumberedAndAMacroClashMovesOn()
        {
            // A fresh client numbers each kind separately: panels count from 0, and the first
            // timer is also 0.
            var ctrl = new ClientController();
            Assert.Equal("New Panel 0", ctrl.NewPanel().Name);
            Assert.Equal("New Panel 1", ctrl.NewPanel().Name);
            Assert.Equal("New Timer 0", ctrl.NewTimer().Name);
            var first = ctrl.NewMacro();
            // The first macro is expected as number 1. Renaming it to "New Macro 2" takes the next
            // number, so the following new macro moves on to 3 instead of clashing.
            Assert.Equal("New Macro 1", first.Name);
            Assert.True(ctrl.SetName(first, "New Macro 2"));
            Assert.Equal("New Macro 3", ctrl.NewMacro().Name);
        }

        [Fact]
        public void ShortcutKeysTranslateNamesAndModifiersAndKeepThemInXml()
        {
            // Three flags and a key name combine into one Keys value. Here two of the flags add
            // Alt and Control, and the lower-case "s" still maps to Keys.S.
            Assert.Equal(Keys.S | Keys.Alt | Keys.Control, CShortcutKeyConfig.translate(true, true, false, "s"));
            // The string form accepts a modifier before the key, a comma followed by a space, and
            // the short key name "esc".
            Assert.Equal(Keys.Escape | Keys.Shift, CShortcutKeyConfig.translate("Shift, esc"));
            // A modifier name alone gives only that modifier, with no key part.
            Assert.Equal(Keys.Control, CShortcutKeyConfig.translate("Control"));

            var key = new CShortcutKeyConfig();
            key.Assign(Keys.F5 | Keys.Shift);
            // Round-trips through a plain XmlSerializer, apart from ModelSet, and compares the
            // result by casting it back to Keys.
            var serializer = new XmlSerializer(typeof(CShortcutKeyConfig));
            var text = new StringWriter();
            serializer.Serialize(text, key);
            var back = (CShortcutKeyConfig)serializer.Deserialize(new StringReader(text.ToString()));
            Assert.Equal(Keys.F5 | Keys.Shift, (Keys)back);
        }
    }
}
