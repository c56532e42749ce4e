/*
 * Drives the document workflows end to end through their forms. The shared base seeds the store,
 * salesperson, RFS and supplier tables. It then opens a Liste and clicks Créer or Modifier, with
 * handlers registered through Ui.On acting on the header and entry screen as each one opens. Each
 * test then checks the .SPE/.SPD files left behind and the list's rows. Other tests cover header
 * validation, the code pickers, scanner reads, the ends of a pre-count, the reference barcode file
 * and the store-pair dialog.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GFiles;
using ObjMobile;
using Xunit;

namespace ScanMobile.Tests
{
    /// <summary>
    /// Documents started behind the licence check from a Liste as the menu opens it.
    /// </summary>
    public abstract class DocumentTest : ProgramTest
    {
        /// <summary>
        /// Two 13-digit codes; an inventory line prints as the code, then Q and its count, e.g. Ean
        /// + "Q1".
        /// </summary>
        protected const string Ean = "3017620422003";
        protected const string Ean2 = "4006381333931";

        protected DocumentTest()
        {
            // Seeds the tables the headers and pickers read: stores 5 and 12, salesperson 3, RFS
            // A12 and suppliers ACME and BOLT, all as quoted "code";"name" lines except the
            // suppliers, which are one bare name per line.
            SystemFile("magasins.dat", "\"5\";\"ROUBAIX\"", "\"12\";\"LILLE\"");
            SystemFile("vendeurs.dat", "\"3\";\"MARTIN\"");
            SystemFile("rfs.dat", "\"A12\";\"TEE-SHIRT\"");
            SystemFile("fournisseurs.dat", "ACME", "BOLT");
        }

        /// <summary>Créer on the list: the header is filled and validated, then the entry screen is used and closed.</summary>
        protected Liste Create<TS>(Entete type, Action<Entete> header, Action<TS> screen) where TS : Saisie
        {
            Liste liste = new Liste(type);
            liste.Show();
            // Handlers are registered before the click, since the header and the screen open
            // modally inside buttonNew's handler. The screen handler must close the screen, or the
            // click never returns.
            Ui.On<Entete>(e => { header(e); Ui.Click(e, "buttonValid"); });
            Ui.On<TS>(s => { screen(s); s.Close(); });
            Ui.Run(() => Ui.Click(liste, "buttonNew"));
            return liste;
        }

        /// <summary>Modifier on a row of the list.</summary>
        protected static void Reopen<TS>(Liste liste, int row, Action<TS> screen) where TS : Saisie
        {
            ListView view = Ui.Get<ListView>(liste, "listViewListFichiers");
            // The row is both selected and focused, as a tap would leave it, before Modifier is
            // clicked.
            view.Items[row].Selected = true;
            view.Items[row].Focused = true;
            Ui.On<TS>(s => { screen(s); s.Close(); });
            Ui.Run(() => Ui.Click(liste, "buttonModifier"));
        }

        protected static string[] Row(Liste liste, int row)
        {
            return Cells(Ui.Get<ListView>(liste, "listViewListFichiers").Items[row]);
        }

        protected static string[] Cells(ListViewItem item)
        {
            // SubItems starts with the item itself, so cell 0 is the first column's text.
            return item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(c => c.Text).ToArray();
        }

        protected static GFRecord[] Lines(string spd)
        {
            GestFile file = new GestFile(spd);
            GFRecord[] records = new GFRecord[file.Records()];
            for (int i = 0; i < records.Length; i++)
            {
                // Each Get(i) is followed at once by reading dernier_lu, so that record is
                // captured before the next read.
                file.Get(i);
                records[i] = file.dernier_lu;
            }
            return records;
        }

        protected static void Scan(SaisieEAN s, string code)
        {
            // Types into the article box and presses Enter there, which is the path that lasers
            // other than Memor take.
            Ui.Type(s, "AutoKeyBoardTextBoxCArt", code);
            Ui.Enter(s, "AutoKeyBoardTextBoxCArt");
        }
    }

    public class DocumentTests : DocumentTest
    {
        [Fact]
        public void Inventory_lines_are_kept_in_the_document_and_reopened()
        {
            bool reserved = false;
            Liste liste = Create<SaisieEAN>(new EnteteInvent(),
                e => { Ui.Get<OAssistantMag>(e, "mag").Code = "12"; Ui.Type(e, "textBoxLibelle", "Rayon A"); },
                s =>
                {
                    // Checked while the screen is open: ShowSaisie has reserved the header, so
                    // only the .SPEX name exists. After closing, its finally brings back the
                    // single .SPE asserted below.
                    reserved = Documents("INV*.SPEX").Length == 1 && Documents("INV*.SPE").Length == 0;
                    Scan(s, Ean);
                    Scan(s, Ean2);
                    // Ean2 twice in a row merges into one line, so three scans give two lines: Q1
                    // and Q2.
                    Scan(s, Ean2);
                });

            Assert.True(reserved);
            string spe = Assert.Single(Documents("INV*.SPE"));
            GFRecord[] lines = Lines(spe.Replace(".SPE", ".SPD"));
            Assert.Equal(new[] { Ean + "Q1", Ean2 + "Q2" }, Array.ConvertAll(lines, l => l.ToString()));
            // The list row shows the creation date, the label, and then store 12 as "code : name"
            // taken from magasins.dat.
            Assert.Equal(new[] { DateTime.Today.ToShortDateString(), "Rayon A", "12 : LILLE" }, Row(liste, 0));

            int reopened = -1;
            // Modifier reopens the same .SPD; the screen's OListe is expected to hold its two
            // records.
            Reopen<SaisieEAN>(liste, 0, s => reopened = Ui.Get<OListe>(s, "ListePanel").Records);
            Assert.Equal(2, reopened);
        }

        [Fact]
        public void Transfer_starts_with_its_store_pair_and_lists_both_stores()
        {
            Liste liste = Create<SaisieEAN>(new EnteteTransfert(),
                e => { Ui.Get<OAssistantMag>(e, "magDeb").Code = "5"; Ui.Get<OAssistantMag>(e, "magCred").Code = "12"; },
                s => Scan(s, Ean));

            GFRecord[] lines = Lines(Assert.Single(Documents("TRANSF*.SPD")));
            Assert.Equal("D005C012", Assert.IsType<GFRecordCoupleMag>(lines[0]).ToString());
            Assert.Equal(Ean + "Q1", lines[1].ToString());
            Assert.Equal(new[] { "5 : ROUBAIX", "12 : LILLE" }, new[] { Row(liste, 0)[2], Row(liste, 0)[3] });
        }

        [Fact]
        public void Transfer_header_refuses_equal_stores()
        {
            EnteteTransfert header = new EnteteTransfert();
            header.Init("");
            header.Show();
            Ui.Get<OAssistantMag>(header, "magDeb").Code = "12";
            Ui.Get<OAssistantMag>(header, "magCred").Code = "12";
            // Equal debit and credit stores raise this message, which is answered OK. The header
            // then keeps an empty name, and no document file of any kind is created.
            Ui.OnMessage("ne peut pas etre égal", DialogResult.OK);
            Ui.Run(() => Ui.Click(header, "buttonValid"));

            Assert.Equal("", header.NomEntete);
            Assert.Empty(Documents("*"));
        }

        [Theory]
        [InlineData(typeof(EnteteReception), "REC")]
        [InlineData(typeof(EnteteRetFournisseur), "RFOUR")]
        public void Reception_and_supplier_return_keep_store_and_supplier(Type type, string id)
        {
            // Runs once per header type; id is the prefix of that document's file names.
            Liste liste = Create<SaisieEAN>((Entete)Activator.CreateInstance(type),
                e =>
                {
                    Ui.Get<OAssistantMag>(e, "mag").Code = "12";
                    // Registered before the fourn box's help button opens the picker, which must
                    // list both suppliers of fournisseurs.dat. It picks the second one, BOLT,
                    // which the list row then shows.
                    Ui.On<OSelectFournisseur>(select =>
                    {
                        ListView suppliers = Ui.Get<ListView>(select, "listView1");
                        Assert.Equal(2, suppliers.Items.Count);
                        suppliers.Items[1].Selected = true;
                        Ui.Click(select, "buttonValid");
                    });
                    Ui.Click(Ui.Get<AssistSaisieFournisseur>(e, "fourn"), "oButtonVisuelHelp");
                },
                s => Scan(s, Ean));

            Assert.Single(Documents(id + "*.SPD"));
            Assert.Equal(new[] { "12 : LILLE", "BOLT" }, new[] { Row(liste, 0)[2], Row(liste, 0)[3] });
        }

        [Fact]
        public void Price_changes_are_saved_on_close_as_code_and_price()
        {
            Liste liste = Create<SaisieChgPrix>(new EnteteChgPrix(),
                e => Ui.Get<OAssistantMag>(e, "mag").Code = "12",
                s =>
                {
                    // Answers the prompt for a missing price, expected once automatic price is
                    // checked and a code is entered with no price yet.
                    Ui.OnMessage("saisir un prix", DialogResult.OK);
                    Ui.Check(s, "checkBoxPrixAuto", true);
                    Ui.Type(s, "AutoKeyBoardTextBoxCArt", Ean);
                    Ui.Enter(s, "AutoKeyBoardTextBoxCArt");
                    Ui.Type(s, "textBoxPVU", "3.20");
                    Ui.Enter(s, "textBoxPVU");
                    Ui.Type(s, "AutoKeyBoardTextBoxCArt", Ean2);
                    Ui.Type(s, "textBoxPVU", "3,20");
                    Ui.Check(s, "checkBoxPrixAuto", true);
                    Ui.Enter(s, "AutoKeyBoardTextBoxCArt");
                    Ui.Type(s, "AutoKeyBoardTextBoxCArt", "123");
                    Ui.Enter(s, "AutoKeyBoardTextBoxCArt");
                });

            string spd = Assert.Single(Documents("CHP*.SPD"));
            // Each line is a quoted code and price: "123" is padded to 13 digits, "3.20" is stored
            // as "3,20", and the last code, entered with no new price, keeps 3,20.
            Assert.Equal(new[] { "\"3017620422003\";\"3,20\"", "\"4006381333931\";\"3,20\"", "\"0000000000123\";\"3,20\"" }, File.ReadAllLines(spd));
            // Past the first two header lines come store 12 and two flags, both False.
            Assert.Equal(new[] { "12", "False", "False" }, File.ReadAllLines(spd.Replace(".SPD", ".SPE")).Skip(2));
            int rows = -1;
            // Reopened, the price screen lists all three saved lines.
            Reopen<SaisieChgPrix>(liste, 0, s => rows = Ui.Get<ListView>(s, "listViewChgPrix").Items.Count);
            Assert.Equal(3, rows);
        }

        [Fact]
        public void Sales_of_barcodes_and_RFS_codes_are_saved_on_close()
        {
            string title = null;
            Liste liste = Create<SaisieVentes>(new EnteteVente(),
                e => { Ui.Get<OAssistantMag>(e, "mag").Code = "12"; Ui.Get<OAssistantVendeur>(e, "vend").Code = "3"; },
                s =>
                {
                    title = Ui.Get<Label>(s, "labelTitre").Text;
                    Ui.Type(s, "AutoKeyBoardTextBoxCArt", Ean);
                    // 40000 is more than the quantity box keeps: the expected first line holds
                    // 32767.
                    Ui.Type(s, "numericUpDownQte", "40000");
                    Ui.Enter(s, "numericUpDownQte");
                    Ui.Type(s, "AutoKeyBoardTextBoxCArt", Ean);
                    Ui.Value(s, "numericUpDownQte", 2);
                    // After quantity 2 is set and menuItemQteAuto is used, every later expected
                    // line keeps quantity 2.
                    Ui.Menu(s, "menuItemQteAuto");
                    Ui.Enter(s, "numericUpDownQte");
                    Ui.Type(s, "AutoKeyBoardTextBoxCArt", Ean2);
                    Ui.Check(s, "CheckSolde", true);
                    Ui.Type(s, "textBoxRemise", "10");
                    Ui.Enter(s, "textBoxRemise");
                    Ui.Check(s, "CheckSolde", true);
                    // Switches entry from barcode to RFS code; the A12 line ends in YES, while
                    // barcode lines end in NO.
                    Ui.Click(s, "buttonCBtoRFS");
                    Ui.Get<OAssistantRFS>(s, "AssistRFS").Code = "A12";
                    Ui.Type(s, "textBoxRemise", "15,50");
                    Ui.Click(s, "buttonAjouter");
                });

            // The screen's title carries the header's store number.
            Assert.Equal("Saisie des Ventes du magasin 12", title);
            string spd = Assert.Single(Documents("VENTE*.SPD"));
            Assert.Equal(new[]
            {
                "\"3017620422003\";\"32767\";\"False\";\"0,00\";\"\";\"\";\"NO\"",
                "\"3017620422003\";\"2\";\"False\";\"0,00\";\"\";\"\";\"NO\"",
                "\"4006381333931\";\"2\";\"True\";\"10\";\"\";\"\";\"NO\"",
                "\"A12\";\"2\";\"False\";\"15,50\";\"\";\"\";\"YES\""
            }, File.ReadAllLines(spd));
            // Past the first two header lines come store 12 and salesperson 3.
            Assert.Equal(new[] { "12", "3" }, File.ReadAllLines(Assert.Single(Documents("VENTE*.SPE"))).Skip(2));
            // Prepends a line with only four fields and a short code; the five rows expected on
            // reopening show that it is still listed.
            File.WriteAllLines(spd, new[] { "\"123\";\"1\";\"False\";\"0,00\"" }.Concat(File.ReadAllLines(spd)));
            int rows = -1;
            Reopen<SaisieVentes>(liste, 0, s => rows = Ui.Get<ListView>(s, "listViewDebits").Items.Count);
            Assert.Equal(5, rows);
        }

        /// <summary>
        /// The "?" buttons of a sale (store, salesperson, RFS) list their tables; Valider puts the
        /// chosen code in the box and its name beside it.
        /// </summary>
        [Fact]
        public void Code_pickers_list_the_file_and_set_the_chosen_code()
        {
            string[] listed = null, picked = null;
            int unreadable = -1;
            // Registers a handler for the next OCorrespondances picker. The first time only, it
            // records the first row's code and name and the second row's code. It then selects the
            // given row and validates.
            Action<int> pick = row => Ui.On<OCorrespondances>(c =>
            {
                ListView view = Ui.Get<ListView>(c, "listView");
                listed = listed ?? new[] { view.Items[0].Text, view.Items[0].SubItems[1].Text, view.Items[1].Text };
                view.Items[row].Selected = true;
                Ui.Click(c, "buttonValid");
            });
            Create<SaisieVentes>(new EnteteVente(), e =>
            {
                OAssistantMag mag = Ui.Get<OAssistantMag>(e, "mag");
                OAssistantVendeur vend = Ui.Get<OAssistantVendeur>(e, "vend");
                // Row 1 of the store picker is 12 LILLE, and row 0 of the salesperson picker is 3
                // MARTIN.
                pick(1);
                Ui.Click(mag, "buttonHelp");
                pick(0);
                Ui.Click(vend, "buttonHelp");
                picked = new[] { mag.Code, Ui.Get<Label>(mag, "labelAssSaisie").Text, vend.Code, Ui.Get<Label>(vend, "labelAssSaisie").Text };
                // With code 3 given twice, the salesperson picker is expected to list nothing; it
                // is cancelled, which leaves the code already chosen.
                SystemFile("vendeurs.dat", "\"3\";\"MARTIN\"", "\"3\";\"DURAND\"");
                Ui.On<OCorrespondances>(c => { unreadable = Ui.Get<ListView>(c, "listView").Items.Count; Ui.Click(c, "buttonAnnul"); });
                Ui.Click(vend, "buttonHelp");
            }, s =>
            {
                OAssistantRFS rfs = Ui.Get<OAssistantRFS>(s, "AssistRFS");
                // The RFS picker is reached only after switching the screen to RFS entry.
                Ui.Click(s, "buttonCBtoRFS");
                pick(0);
                Ui.Click(rfs, "buttonHelp");
                picked = picked.Concat(new[] { rfs.Code, Ui.Get<Label>(rfs, "labelNom").Text }).ToArray();
            });

            Assert.Equal(new[] { "5", "ROUBAIX", "12" }, listed);
            Assert.Equal(new[] { "12", "LILLE", "3", "MARTIN", "A12", "TEE-SHIRT" }, picked);
            Assert.Equal(0, unreadable);
        }

        /// <summary>
        /// A nested WhiteForm subclass, used only to reach the inherited static _CBScanner so the
        /// test can feed it a barcode.
        /// </summary>
        private class ScannerAccess : WhiteForm
        {
            public static datalogic.pdc.DLScanner Scanner
            {
                get { return _CBScanner; }
            }
        }

        [Fact]
        public void A_scanner_read_lands_in_the_code_box_of_the_open_screen()
        {
            // Memor is the one laser for which ChooseScan subscribes the open screen to the
            // scanner's reads.
            Parametres.Laser = (int)Parametres.Lasers.Memor;
            string price = null;
            Create<SaisieEAN>(new EnteteInvent(), e => { },
                s =>
                {
                    // Decode notifies only while the scanner is enabled, so the inventory line
                    // expected below also shows that the screen enabled it.
                    ScannerAccess.Scanner.Decode(Ean);
                });
            Create<SaisieChgPrix>(new EnteteChgPrix(), e => { },
                s =>
                {
                    ScannerAccess.Scanner.Decode(Ean2);
                    // For the price and sale screens, only the code box is checked: the read lands
                    // there and no line is asserted.
                    price = Ui.Get<Control>(s, "AutoKeyBoardTextBoxCArt").Text;
                });

            string sale = null;
            Create<SaisieVentes>(new EnteteVente(), e => { },
                s =>
                {
                    ScannerAccess.Scanner.Decode(Ean);
                    sale = Ui.Get<Control>(s, "AutoKeyBoardTextBoxCArt").Text;
                });

            Assert.Equal(Ean + "Q1", Assert.Single(Lines(Assert.Single(Documents("INV*.SPD")))).ToString());
            Assert.Equal(Ean2, price);
            Assert.Equal(Ean, sale);
        }

        /// <summary>
        /// A pre-count of 2 reached on the second scan is resumed, then a third scan and the box
        /// unchecked show "3 ... au lieu de 2"; each answer does what SaisieEAN expects.
        /// </summary>
        [Theory]
        [InlineData(DialogResult.No, 4, true)]
        [InlineData(DialogResult.Cancel, 1, false)]
        [InlineData(DialogResult.Yes, 4, false)]
        public void Precount_end_resumes_erases_or_keeps_the_counted_lines(DialogResult answer, int lines, bool counting)
        {
            string[] messages = new string[2];
            Create<SaisieEAN>(new EnteteInvent(), e => { },
                s =>
                {
                    // Ean is one line before the pre-count starts. Then a pre-count with a maximum
                    // of 2 is turned on, and the first dialog's handler resumes it.
                    Scan(s, Ean);
                    Ui.Check(s, "checkBoxPrecomptage", true);
                    Ui.Value(s, "nUP_MaxPrecomptage", 2);
                    Ui.On<PrecomptageQueFaire>(d => { messages[0] = Ui.Get<Label>(d, "labelMessage").Text; Ui.Click(d, "buttonReprendre"); });
                    Scan(s, Ean2);
                    // Ean2 and 123 are the two pre-counted codes; the second reaches the maximum
                    // and opens the first dialog, whose message is expected to be empty.
                    Scan(s, "123");
                    // A third pre-counted code; it does not follow an equal one, so it becomes a
                    // fourth line.
                    Scan(s, Ean);
                    Ui.On<PrecomptageQueFaire>(d =>
                    {
                        messages[1] = Ui.Get<Label>(d, "labelMessage").Text;
                        Ui.Click(d, answer == DialogResult.No ? "buttonReprendre" : answer == DialogResult.Cancel ? "buttonEffacer" : "buttonConserver");
                    });
                    // Unchecking with 3 counted against 2 opens the second dialog. No keeps the
                    // count going, with the box checked and Precompteur present. Cancel erases the
                    // three pre-counted lines, leaving 1. Yes keeps all 4 and stops.
                    Ui.Check(s, "checkBoxPrecomptage", false);
                    Assert.Equal(counting, Ui.Get<CheckBox>(s, "checkBoxPrecomptage").Checked);
                    Assert.Equal(counting, Ui.Get<Precomptage>(s, "Precompteur") != null);
                });

            Assert.Equal(new[] { "", "Vous avez saisi 3 articles au lieu de 2 attendus..." }, messages);
            Assert.Equal(lines, Lines(Assert.Single(Documents("INV*.SPD"))).Length);
        }

        [Fact]
        public void Unknown_code_in_the_reference_file_is_still_added_and_known_codes_match_padded()
        {
            // The reference file holds a zero-padded 123 and Ean2. Codes are compared once
            // formatted, so "123" matches the padded entry and Ean, which is absent, does not.
            SystemFile("barcodes.dat", "0000000000123", Ean2);
            bool known = false, unknown = true;
            Create<SaisieEAN>(new EnteteInvent(), e => { },
                s =>
                {
                    known = s.CheckExistingEAN("123") && s.CheckExistingEAN(Ean2);
                    unknown = s.CheckExistingEAN(Ean);
                    // Although Ean is missing from the reference file, it is still written as a
                    // line.
                    Scan(s, Ean);
                });

            Assert.True(known);
            Assert.False(unknown);
            Assert.Equal(Ean + "Q1", Assert.Single(Lines(Assert.Single(Documents("INV*.SPD")))).ToString());
        }

        /// <summary>
        /// A repeated code merges into the last line of the file, not into the line that was last
        /// read (here by Modifier on the first line).
        /// </summary>
        [Fact]
        public void Repeated_code_after_Modifier_on_another_line_is_a_new_line()
        {
            Create<SaisieEAN>(new EnteteInvent(), e => { },
                s =>
                {
                    Scan(s, Ean);
                    Scan(s, Ean);
                    Scan(s, "123");
                    OListe list = Ui.Get<OListe>(s, "ListePanel");
                    list.SelectItem(0);
                    Ui.On<ModifEan>(m => Ui.Click(m, "buttonValid"));
                    Ui.Menu(list, "menuItemModify");
                    Scan(s, Ean);
                });

            Assert.Equal(new[] { Ean + "Q2", "0000000000123Q1", Ean + "Q1" },
                Array.ConvertAll(Lines(Assert.Single(Documents("INV*.SPD"))), l => l.ToString()));
        }

        [Fact]
        public void Store_pair_above_100_is_edited_in_ModifCoupleMag()
        {
            GFRecordCoupleMag pair = new GFRecordCoupleMag();
            pair.MagDeb = 120;
            pair.MagCred = 130;
            ModifCoupleMag dialog = new ModifCoupleMag(pair);
            dialog.Show();
            Ui.Value(dialog, "numericUpDownCred", 120);
            // Credit 120 equals debit 120: the message is answered and the pair stays D120C130.
            Ui.OnMessage("ne peut pas etre égal", DialogResult.OK);
            Ui.Run(() => Ui.Click(dialog, "buttonValid"));
            Assert.Equal("D120C130", pair.ToString());

            Ui.Value(dialog, "numericUpDownCred", 999);
            // 999 is accepted, written into the pair, and leaves DialogResult OK.
            Ui.Click(dialog, "buttonValid");
            Assert.Equal("D120C999", pair.ToString());
            Assert.Equal(DialogResult.OK, dialog.DialogResult);
        }
    }
}
