/*
 * Tests the main window and the server controller that ServerFixture starts from its settings
 * file. They cover the lists bound to the controller's sets, the New command menu, and reading and
 * importing a command library XML. ParseLibraryXml writes its results through pointers, so that
 * test is unsafe.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MELVOBEX;
using MELVOBEX.Model.Val;
using Xunit;
using static MELVOBEX.Tests.ServerFixture;

namespace MELVOBEX.Tests
{
    [Collection("server")]
    public class MainTests
    {
        readonly ServerFixture f;
        public MainTests(ServerFixture fixture) { f = fixture; }

        [Fact]
        public void StartBindsTheListsToTheModelLoadedFromTheSettingsBesideTheProgram()
        {
            // Assert.Same checks that the views are bound to the controller's own collections, not
            // to copies.
            Assert.Same(f.Server.GetCommandSet(), Find<DataGridView>(f.Main, "viewCmd").DataSource);
            Assert.Same(f.Server.GetRSPanelSet(), Find<ListBox>(f.Main, "listPanel").DataSource);
            Assert.Same(f.Server.GetRSMacroSet(), Find<ListBox>(f.Main, "listMacro").DataSource);
            Assert.Equal(new[] { "TV on", "TV off", "Touch" }, f.Server.GetCommandSet().Take(3).Select(c => c.Name));
            Assert.Equal("Living", f.Server.GetRSPanelSet().Single().Name);
            Assert.Equal("Evening", f.Server.GetRSMacroSet().Single().Name);
            Assert.False(f.Server.IsLicensed());

            // The New button offers every command kind.
            Find<Button>(f.Main, "btnNew").PerformClick();
            // menuNewCmd is a private field, read by reflection to check that the click showed it.
            var menu = (ContextMenuStrip)typeof(FormMain).GetField("menuNewCmd", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(f.Main);
            Assert.True(menu.Visible);
            menu.Close();
        }

        [Fact]
        public unsafe void LibraryIsReadAndImported()
        {
            var xml = "<MELVOBEX><Name>Lights</Name><Description>Room lights</Description>\n<ExtApp><Name>Lamp</Name><Path>/bin/true</Path></ExtApp>\n</MELVOBEX>";
            string name, type, desc;
            // For this library, whose one entry is an ExtApp, the type reads back as Application.
            Assert.True(ServerController.ParseLibraryXml(xml, &name, &type, &desc));
            Assert.Equal(new[] { "Lights", "Application", "Room lights" }, new[] { name, type, desc });
            // XML without its closing tag makes the parse return false.
            Assert.False(ServerController.ParseLibraryXml("<MELVOBEX>", &name, &type, &desc));

            Assert.True(f.Server.ImportXml(xml));
            var lamp = f.Server.GetCommandSet().Single(c => c.Name == "Lamp");
            Assert.Equal("/bin/true", ((ExtApp)lamp).Path);
            // The imported command is removed so that other tests sharing the fixture see the
            // original set.
            f.Server.GetCommandSet().Remove(lamp);
        }
    }
}
