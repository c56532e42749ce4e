/*
 * Tests the document screens. A document is a header file (.SPE) with its lines file (.SPD) beside
 * it in Articles. The tests cover header date parsing, headers written by Valider and reread by
 * Init, the document list and its delete, precount totals while scanning, reading back saved price
 * and sale lines, and the RFS code length rule.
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
    public class ScanMobileTests : DocumentTest
    {
        [Fact]
        public void Header_date_accepts_2_4_6_and_8_digits_and_refuses_the_rest()
        {
            EnteteInvent header = new EnteteInvent();
            // An empty path starts a new header with no file behind it.
            header.Init("");
            DateTime today = DateTime.Today;
            // Two digits give a day of the current month, four a day and month of the current
            // year; six read "24" as 2024, and separators are accepted.
            Assert.Equal(new DateTime(today.Year, today.Month, 5), header.GetDateValue("5"));
            Assert.Equal(new DateTime(today.Year, 3, 5), header.GetDateValue("0503"));
            Assert.Equal(new DateTime(2024, 3, 5), header.GetDateValue("050324"));
            Assert.Equal(new DateTime(2024, 3, 5), header.GetDateValue("5.3.2024"));
            Assert.Equal("05/03/2024", header.GetDate("05032024"));
            // Eight digits that name no real day (31 February) are refused with a message starting
            // "Date invalide".
            Exception error = Assert.ThrowsAny<Exception>(() => header.GetDateValue("31022024"));
            Assert.StartsWith("Date invalide", error.Message);
        }

        [Fact]
        public void Header_is_written_by_Valider_read_back_by_Init_and_kept_by_Annuler()
        {
            EnteteReception header = new EnteteReception();
            header.Init("");
            header.Show();
            // Typed day first, 7 December 2026; the file's first line stores it month first,
            // "12/07/2026", while the default label and the screen show "07/12/2026".
            Ui.Type(header, "textBoxDate", "7/12/2026");
            Ui.Get<OAssistantMag>(header, "mag").Code = "12";
            Ui.Get<AssistSaisieFournisseur>(header, "fourn").LibelleFournisseur = "ACME";
            Ui.Click(header, "buttonValid");
            // Valider writes exactly one REC-*.SPE, and NomEntete ends with its file name.
            string spe = Assert.Single(Documents("REC-*.SPE"));
            Assert.EndsWith(Path.GetFileName(spe), header.NomEntete);
            Assert.Equal(new[] { "12/07/2026", "Fichier du 07/12/2026", "12", "ACME" }, File.ReadAllLines(spe));

            EnteteReception reopened = new EnteteReception();
            reopened.Init(spe);
            reopened.Show();
            Assert.Equal("07/12/2026", Ui.Get<Control>(reopened, "textBoxDate").Text);
            Assert.Equal("ACME", Ui.Get<AssistSaisieFournisseur>(reopened, "fourn").LibelleFournisseur);
            Ui.Type(reopened, "textBoxLibelle", "Autre");
            // Annuler after a change to the label leaves the label line in the file as it was.
            Ui.Click(reopened, "buttonAnnuler");
            Assert.Equal("Fichier du 07/12/2026", File.ReadAllLines(spe)[1]);
        }

        [Fact]
        public void List_shows_unknown_stores_by_number_and_Supprimer_deletes_header_and_lines()
        {
            // The third line is a store pair: store 7 has no label and shows as its number only,
            // while 12 shows with its label. The date stored month first, "01/02", shows as
            // "02/01".
            File.WriteAllLines(Path.Combine(Articles, "TRANSF-1.SPE"), new[] { "01/02/2024", "Navette", "D007C012" });
            File.WriteAllText(Path.Combine(Articles, "TRANSF-1.SPD"), "");
            Liste liste = new Liste(new EnteteTransfert());
            liste.Show();
            Assert.Equal(new[] { "02/01/2024", "Navette", "7", "12 : LILLE" }, Row(liste, 0));

            ListView view = Ui.Get<ListView>(liste, "listViewListFichiers");
            view.Items[0].Selected = true;
            view.Items[0].Focused = true;
            // The confirmation must name the header file; answering Yes deletes both the .SPE and
            // the .SPD and removes the row.
            Ui.OnMessage("TRANSF-1.SPE", DialogResult.Yes);
            Ui.Run(() => Ui.Click(liste, "buttonSuppr"));
            Assert.Empty(Documents("*"));
            Assert.Empty(view.Items);
        }

        [Fact]
        public void Precount_counts_its_own_lines_on_add_modify_delete_and_cancel()
        {
            Create<SaisieEAN>(new EnteteInvent(), e => { },
                s =>
                {
                    // This scan comes before Commencer, so record 0 stays outside the precount.
                    Scan(s, Ean);
                    OListe list = Ui.Get<OListe>(s, "ListePanel");
                    Precomptage count = new Precomptage(list);
                    count.SetComptageAttendu(50);
                    count.Commencer();
                    Scan(s, Ean);
                    Scan(s, Ean2);
                    Scan(s, Ean2);
                    // After Commencer, one Ean and two Ean2 give Qte 3; Ean becomes record 1, and
                    // the two Ean2 merge into record 2 with Q2.
                    Assert.Equal(3, count.Qte);
                    Assert.False(count.AppartientAuPrecomptage(0));

                    list.SelectItem(2);
                    // Record 2 is changed from 2 to 5, so Qte becomes 1 + 5 = 6; deleting it
                    // leaves 1.
                    Ui.On<ModifEan>(m => { Ui.Value(m, "numericUpDownQte", 5); Ui.Click(m, "buttonValid"); });
                    Ui.Menu(list, "menuItemModify");
                    Assert.Equal(6, count.Qte);
                    Ui.OnMessage("supprimer", DialogResult.Yes);
                    Ui.Menu(list, "menuItemDelete");
                    Assert.Equal(1, count.Qte);

                    count.AnnulePrecompte();
                    // AnnulePrecompte removes the precount lines and keeps only record 0.
                    Assert.Equal(1, list.Records);
                    count.Arreter();
                    Scan(s, Ean);
                    // After Arreter, a further scan does not raise Qte above 1.
                    Assert.Equal(1, count.Qte);
                });
        }

        [Fact]
        public void Saved_price_and_sale_lines_are_read_back_as_written()
        {
            string[] price = null, sale = null;
            Liste prices = Create<SaisieChgPrix>(new EnteteChgPrix(), e => { }, s => { });
            // The second line has no separator; since only a single row is read back, that line is
            // skipped.
            File.WriteAllLines(Assert.Single(Documents("CHP*.SPD")), new[] { "\"123\";\"1,50\"", "short" });
            Reopen<SaisieChgPrix>(prices, 0, s => price = Cells(Ui.Get<ListView>(s, "listViewChgPrix")));
            Liste sales = Create<SaisieVentes>(new EnteteVente(), e => { }, s => { });
            File.WriteAllLines(Assert.Single(Documents("VENTE*.SPD")), new[] { "\"123\";\"2\";\"True\";\"10\";\"\";\"\";\"NO\"" });
            bool discount = false;
            Reopen<SaisieVentes>(sales, 0, s =>
            {
                ListView lines = Ui.Get<ListView>(s, "listViewDebits");
                sale = Cells(lines);
                lines.Items[0].Selected = true;
                lines.Items[0].Focused = true;
                Ui.Menu(s, "menuItemModify");
                // When the saved line is modified, its discount field is enabled.
                discount = Ui.Get<Control>(s, "textBoxRemise").Enabled;
            });

            Assert.Equal(new[] { "123", "1,50" }, price);
            Assert.Equal(new[] { "123", "2", "True", "10", "", "", "NO" }, sale);
            Assert.True(discount);
        }

        private static string[] Cells(ListView view)
        {
            // The list view must hold exactly one line.
            return Cells(Assert.Single(view.Items.Cast<ListViewItem>()));
        }

        [Theory]
        [InlineData(false, "A1", "Il faut 3 caractères")]
        [InlineData(true, "A123", "Il faut au plus 3 caractères")]
        public void RFS_code_takes_3_characters_or_at_most_3_with_the_option(bool rfsCheck, string refused, string message)
        {
            // The codes have 2, 3 and 4 characters. Without the option, "A1" is refused and "A12"
            // saved; with it, "A123" is refused and "A1" saved.
            SystemFile("rfs.dat", "\"A1\";\"CEINTURE\"", "\"A12\";\"TEE-SHIRT\"", "\"A123\";\"POLO\"");
            Parametres.bRFSCheck = rfsCheck;
            Create<SaisieVentes>(new EnteteVente(), e => { },
                s =>
                {
                    // Switches the entry from barcode to RFS code before codes are typed.
                    Ui.Click(s, "buttonCBtoRFS");
                    Ui.Get<OAssistantRFS>(s, "AssistRFS").Code = refused;
                    Ui.OnMessage(message, DialogResult.OK);
                    Ui.Click(s, "buttonAjouter");
                    Ui.Get<OAssistantRFS>(s, "AssistRFS").Code = rfsCheck ? "A1" : "A12";
                    Ui.Click(s, "buttonAjouter");
                });

            // Only the accepted code reaches the file, as its single line.
            string line = Assert.Single(File.ReadAllLines(Assert.Single(Documents("VENTE*.SPD"))));
            Assert.StartsWith(rfsCheck ? "\"A1\"" : "\"A12\"", line);
        }
    }
}
