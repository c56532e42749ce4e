/*
 * Each test clicks an option button of an Options form inside Ui.Run and acts on the page in a
 * queued step. It then sets the Parametres values in memory to other values before LoadParams, so
 * that the passing asserts can only come from what the page saved.
 */
using System.Drawing;
using System.Windows.Forms;
using ObjMobile;
using Xunit;

namespace ScanMobile.Tests
{
    /// <summary>
    /// The option pages, opened from Options as the menu opens them; what they save is read back
    /// by LoadParams, as at the next start.
    /// </summary>
    public class OptionsTests : ProgramTest
    {
        /// <summary>
        /// Returns the page the step acted on; Options is closed after the click returns.
        /// </summary>
        private static T Open<T>(string button, System.Action<T> act) where T : Form
        {
            Options options = new Options();
            options.Show();
            T page = null;
            // Queued before the click so it waits for the page; the step ends by clicking
            // boutonFermer, as a user would.
            Ui.On<T>(p => { page = p; act(p); Ui.Click(p, "boutonFermer"); });
            Ui.Run(() => Ui.Click(options, button));
            options.Close();
            return page;
        }

        [Fact]
        public void About_shows_the_program_name_and_version()
        {
            string text = null;
            Open<OptionsAbout>("buttonAbout", p => text = Ui.Get<Label>(p, "labelVersion").Text);
            Assert.Contains("ScanMobile", text);
            Assert.Contains(typeof(MenuPalm).Assembly.GetName().Version.ToString(), text);
        }

        [Fact]
        public void General_options_are_saved_and_read_back_at_start()
        {
            string folder = null;
            Open<OptionsGenerales>("buttonOptGen", p =>
            {
                ComboBox stock = Ui.Get<ComboBox>(p, "comboBoxStock");
                // The last stock folder entry is picked, and its Repertoire is what LoadParams
                // must restore into Rep_Files.
                stock.SelectedIndex = stock.Items.Count - 1;
                folder = ((DirItem)stock.SelectedItem).Repertoire;
                Ui.Get<Panel>(p, "panelCoulPrecompt").BackColor = Color.FromArgb(0x12, 0x34, 0x56);
                Ui.Check(p, "checkBoxClavierAuto", true);
                Ui.Check(p, "checkBoxDesactivePrecomptage", true);
                Ui.Check(p, "checkBoxForceQteUn", true);
            });
            // Reset to other values, so the asserts below hold only if the page wrote the chosen
            // values.
            Parametres.Rep_Files = "";
            Parametres.CouleurPrecompte = Color.Black;
            Parametres.bClavierAuto = Parametres.bDesactivePrecomptage = Parametres.bForceQteUn = false;

            Parametres.LoadParams();
            Assert.Equal(folder, Parametres.Rep_Files);
            Assert.Equal(Color.FromArgb(0x12, 0x34, 0x56).ToArgb(), Parametres.CouleurPrecompte.ToArgb());
            Assert.True(Parametres.bClavierAuto && Parametres.bDesactivePrecomptage && Parametres.bForceQteUn);
        }

        [Fact]
        public void Code_options_are_saved_and_read_back_at_start()
        {
            Open<OptionsEAN>("buttonOptEAN", p =>
            {
                Ui.Check(p, "checkBoxVerifKey", false);
                Ui.Check(p, "checkBoxRFS", true);
                Ui.Check(p, "checkBoxEAN", false);
            });
            // Set opposite to what the page chose, so LoadParams must bring back the saved values.
            Parametres.bKeyCheck = Parametres.bCheckExistEAN = true;
            Parametres.bRFSCheck = false;

            Parametres.LoadParams();
            Assert.False(Parametres.bKeyCheck);
            Assert.True(Parametres.bRFSCheck);
            Assert.False(Parametres.bCheckExistEAN);
        }

        [Fact]
        public void Laser_starts_from_the_setting_and_is_saved()
        {
            Parametres.Laser = (int)Parametres.Lasers.PA962;
            Open<OptionsLaser>("buttonOptLaser", p =>
            {
                ComboBox lasers = Ui.Get<ComboBox>(p, "comboBoxLaser");
                // The combo lists the four laser names and starts on the current setting, PA962.
                Assert.Equal(new object[] { "Aucun", "Jet_001_101", "PA962", "Memor" }, new System.Collections.ArrayList(lasers.Items).ToArray());
                Assert.Equal("PA962", lasers.SelectedItem);
                lasers.SelectedItem = "Memor";
            });
            // Cleared so that Memor can only come from the saved file.
            Parametres.Laser = 0;

            Parametres.LoadParams();
            Assert.Equal((int)Parametres.Lasers.Memor, Parametres.Laser);
        }
    }
}
