/*
 * Tests ObjMobile helpers: Parametres reading params.dat and parsing colours and numbers, the
 * code-to-label tables read from system files, the number box, and OListe writing records into
 * list.SPD. SystemFile gives every write a new time, so tables that reload on a new time see each
 * change. Content rereads list.SPD through a separate GestFile, so the asserts check what reached
 * the disk, not what the list holds in memory.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GFiles;
using ObjMobile;
using Xunit;

namespace ScanMobile.Tests
{
    public class ObjMobileTests : ProgramTest
    {
        [Fact]
        public void Old_params_file_without_the_last_two_flags_still_loads()
        {
            // An older params.dat of ten lines: the folder, three colours, four flags, then laser,
            // last store and last vendor. It has no lines for the two later flags.
            SystemFile("params.dat", Articles, "#32cd32", "#ff8c00", "#102030", "True", "False", "False", "True", "3", "12", "4");
            Parametres.bDesactivePrecomptage = Parametres.bForceQteUn = true;

            Parametres.LoadParams();
            Assert.Equal(Articles, Parametres.Rep_Files);
            // The third colour line, "#102030", becomes the precount highlight colour.
            Assert.Equal(Color.FromArgb(0x10, 0x20, 0x30).ToArgb(), Parametres.CouleurPrecompteHighlight.ToArgb());
            Assert.True(Parametres.bClavierAuto && Parametres.bRFSCheck);
            Assert.False(Parametres.bKeyCheck || Parametres.bCheckExistEAN);
            Assert.Equal(new[] { 3, 12, 4 }, new[] { Parametres.Laser, Parametres.LastMag, Parametres.LastVendeur });
            Assert.True(Parametres.bDesactivePrecomptage && Parametres.bForceQteUn);
        }

        [Fact]
        public void Colours_are_written_as_html_codes_and_a_bad_code_reads_as_black()
        {
            Assert.Equal("#32cd32", Parametres.getHTMLColorCode(Color.LimeGreen));
            Assert.Equal(Color.FromArgb(0xff, 0x8c, 0x00).ToArgb(), Parametres.FromHTMLColorCode("#FF8C00").ToArgb());
            // A name instead of a #RRGGBB code reads as Black rather than throwing.
            Assert.Equal(Color.Black, Parametres.FromHTMLColorCode("orange"));
        }

        [Fact]
        public void Numbers_take_at_most_two_decimals_after_a_point_or_a_comma()
        {
            // A point or a comma is accepted with one or two decimals.
            foreach (string ok in new[] { "12", "12,5", "3.20" })
                Assert.True(Parametres.IsNumeric(ok), ok);
            // Refused: empty text, three decimals, a sign, a separator with no digits after it,
            // and letters.
            foreach (string bad in new[] { "", "1.234", "-1", "1,", "abc" })
                Assert.False(Parametres.IsNumeric(bad), bad);
        }

        [Fact]
        public void Code_label_tables_keep_the_file_order_and_a_bad_line_gives_no_table()
        {
            // Lines are "code";"label". Sorted keeps file order ("12" before "5"), and ByHash maps
            // each code to its label.
            SystemFile("magasins.dat", "\"12\";\"LILLE\"", "\"5\";\"ROUBAIX\"");
            SystemFile("vendeurs.dat", "\"3\";\"MARTIN\"");
            SystemFile("rfs.dat", "\"A12\";\"TEE-SHIRT\"");
            Assert.Equal(new object[] { "12", "5" }, OAssistantMag.Magasins().Sorted.ToArray());
            Assert.Equal("ROUBAIX", OAssistantMag.Magasins().ByHash["5"]);
            Assert.Equal("MARTIN", OAssistantVendeur.Vendeurs().ByHash["3"]);
            Assert.Equal("TEE-SHIRT", OAssistantRFS.RFS().ByHash["A12"]);

            // An unquoted line, a line without separator and a repeated code each make the whole
            // table null.
            SystemFile("magasins.dat", "\"12\";\"LILLE\"", "13;ARRAS");
            SystemFile("vendeurs.dat", "3 MARTIN");
            SystemFile("rfs.dat", "\"A12\";\"TEE-SHIRT\"", "\"A12\";\"POLO\"");
            Assert.Null(OAssistantMag.Magasins());
            Assert.Null(OAssistantVendeur.Vendeurs());
            Assert.Null(OAssistantRFS.RFS());
        }

        [Fact]
        public void Number_box_selects_length_characters_from_start()
        {
            AutoKeyBoardNumBox box = new AutoKeyBoardNumBox();
            box.Maximum = 99999;
            box.Value = 12345;
            // Select takes a start and a length: start 2, length 3 on "12345" selects "345".
            box.Select(2, 3);
            Assert.Equal("345", box.Controls.OfType<TextBox>().Single().SelectedText);
        }

        private OListe List(params string[] codes)
        {
            // The same list.SPD is reused on every call, so records added by an earlier list stay
            // in it.
            string path = Path.Combine(Articles, "list.SPD");
            if (!File.Exists(path))
                File.Create(path).Close();
            OListe list = new OListe(200, 100, path);
            foreach (string code in codes)
                list.Add(GFilesTests.Ean(code, 1));
            return list;
        }

        private string[] Content()
        {
            // A separate GestFile reads the file, so the lines show what is on disk.
            GestFile file = new GestFile(Path.Combine(Articles, "list.SPD"));
            string[] lines = new string[file.Records()];
            for (int i = 0; i < lines.Length; i++)
            {
                file.Get(i);
                lines[i] = file.dernier_lu.ToString();
            }
            return lines;
        }

        [Fact]
        public void List_merges_a_repeated_last_code_only_at_or_after_the_precount_start()
        {
            // The second "123" merges into the first (Q2). With PosPrecompt = 1, the next "123"
            // does not merge with record 0, which lies before the start, so it becomes record 1
            // (Q1). The last "123" merges into record 1, giving Q3.
            OListe list = List("123", "123");
            list.PosPrecompt = list.Records;
            list.Add(GFilesTests.Ean("123", 1));
            list.Add(GFilesTests.Ean("123", 2));
            Assert.Equal(new[] { "0000000000123Q2", "0000000000123Q3" }, Content());
        }

        [Fact]
        public void List_delete_truncate_and_statistics_keep_session_and_total_quantities()
        {
            // The first list writes 123 Q1 and 124 Q5. The second list reopens them and adds 125
            // Q2 and 126 Q3, giving four records.
            List("123").Add(GFilesTests.Ean("124", 5));
            OListe list = List();
            list.Add(GFilesTests.Ean("125", 2));
            list.Add(GFilesTests.Ean("126", 3));
            int[] stats = null;
            list.ShowStats += (session, total) => stats = new[] { session, total };

            // Record 2 is 125 Q2; after it is deleted, TronquerFile(2) drops 126 Q3. Stats then
            // give 0 for the session, since neither record added through this list is left, and 6
            // in total (1 + 5).
            list.SelectItem(2);
            Ui.OnMessage("supprimer 0000000000125Q2", DialogResult.Yes);
            Ui.Run(() => Ui.Menu(list, "menuItemDelete"));
            list.TronquerFile(2);
            Ui.Menu(list, "menuItemStats");

            Assert.Equal(new[] { "0000000000123Q1", "0000000000124Q5" }, Content());
            Assert.Equal(new[] { 0, 6 }, stats);

            // The menu after a truncation, then after deleting the only record left.
            Ui.Popup(list, "contextMenuCodes");
            // After truncation, the menu names the last record without its padding zeros.
            Assert.Equal("Modifier 124Q5", Ui.Get<MenuItem>(list, "menuItemModify").Text);
            list.TronquerFile(1);
            list.SelectItem(0);
            Ui.OnMessage("supprimer 0000000000123Q1", DialogResult.Yes);
            Ui.Run(() => Ui.Menu(list, "menuItemDelete"));
            Ui.Popup(list, "contextMenuCodes");
            // With no record left, Modifier is disabled.
            Assert.False(Ui.Get<MenuItem>(list, "menuItemModify").Enabled);
            Assert.Empty(Content());
        }

        [Fact]
        public void Store_pair_at_the_top_of_the_list_cannot_be_deleted()
        {
            OListe list = List();
            GFRecordCoupleMag pair = new GFRecordCoupleMag();
            pair.MagDeb = 5;
            pair.MagCred = 12;
            list.Add(pair);
            list.Add(GFilesTests.Ean("123", 1));
            list.SelectItem(0);
            // No confirmation is queued or asked, and the file keeps both records, so the pair at
            // index 0 stays.
            Ui.Menu(list, "menuItemDelete");
            Assert.Equal(new[] { "D005C012", "0000000000123Q1" }, Content());
        }
    }
}
