/*
 * Tests the main menu form at start and on exit. Both tests point ExecutingPath at the test's
 * Articles folder, so the menu reads its licence files from there.
 */
using System.IO;
using System.Windows.Forms;
using ObjMobile;
using Xunit;

namespace ScanMobile.Tests
{
    public class MenuTests : ProgramTest
    {
        /// <summary>
        /// Main's start: every *.xml beside the program is tried as a licence and refused, so the
        /// menu stays in its licence-error state with Options and Quitter only.
        /// </summary>
        [Fact]
        public void Start_refuses_every_licence_file_and_shows_the_licence_error()
        {
            File.WriteAllText(Path.Combine(Articles, "licence.xml"),
                "<vmlicence hash=\"AAAA\"><name>Zalvaren</name><iddev>2-3-4-5</iddev></vmlicence>");
            // The menu looks for licence files beside ExecutingPath, so the file above is the one
            // it tries.
            Parametres.ExecutingPath = Articles + Path.DirectorySeparatorChar;
            MenuPalm menu = null;
            // Queued before the menu is built: the refusal message must contain "détail" and is
            // answered No.
            Ui.OnMessage("détail", DialogResult.No);
            // The message appears while the constructor runs, so the constructor runs inside
            // Ui.Run, where the queued step can answer it.
            Ui.Run(() => menu = new MenuPalm());
            menu.Show();

            Assert.Equal("Non identifié", Ui.Get<Label>(menu, "labelLicence").Text);
            Assert.True(Ui.Get<Label>(menu, "labelErrLicence").Visible);
            foreach (string button in new[] { "oButtonInvent", "oButtonTransfert", "oButtonRecep", "oButtonRetFourn", "oButtonChgPrix", "oButtonVente" })
                Assert.False(Ui.Get<Control>(menu, button).Visible, button);
            Assert.True(Ui.Get<Control>(menu, "oButtonVisuelOpt").Visible);
            Assert.True(Ui.Get<Control>(menu, "oButtonVisuelQuit").Visible);
        }

        [Fact]
        public void Quitter_ends_the_program()
        {
            Parametres.ExecutingPath = Articles + Path.DirectorySeparatorChar;
            MenuPalm menu = new MenuPalm();
            // Once the menu is shown, the step clicks Quitter; Application.Run returns when the
            // form closes, and IsDisposed confirms that it closed.
            Ui.On<MenuPalm>(m => Ui.Click(m, "oButtonVisuelQuit"));
            Ui.Run(() => Application.Run(menu));
            Assert.True(menu.IsDisposed);
        }
    }
}
