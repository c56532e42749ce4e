/*
 * Supplies the input assistant with a text box as its entry control and with a code-to-label table
 * read from the file named in Parametres.ListRFSFile. RFS() caches that table in static fields
 * shared by every instance. It reparses the file only when the file's last write time differs from
 * the one recorded at the last successful load. On any read or parse failure it returns null, and
 * ReLoad swaps that null for an empty table.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace ObjMobile
{
    public class OAssistantRFS : OAssistSaisieVente
    {
        AutoKeyBoardTextBox RFSControl = new AutoKeyBoardTextBox();

        public OAssistantRFS()
            : base()
        {
            this.RFSControl.TextChanged += new EventHandler(RFSControl_TextChanged);
        }

        protected override OCorrespondanceTable GetCorrespondances()
        {
            return RFS();
        }

        /// <summary>
        /// Shared cache: a null table after a failed load is returned until the file's write time
        /// differs from _LastFileOpening.
        /// </summary>
        static OCorrespondanceTable ListeRFS = null;
        static DateTime _LastFileOpening;

        public static OCorrespondanceTable RFS()
        {
            if (File.GetLastWriteTime(Parametres.ListRFSFile) != _LastFileOpening)
            {
                ListeRFS = new OCorrespondanceTable();
                ListeRFS.Clear();

                StreamReader file = null;
                try
                {
                    file = new StreamReader(Parametres.ListRFSFile);

                    string line = file.ReadLine();
                    // Each line must look like "code";"label". Regex.Split with two groups yields
                    // the empty text before and after the match plus both captures. For example,
                    // "A1";"Alpha" gives parsed[1] = A1 and parsed[2] = Alpha.
                    System.Text.RegularExpressions.Regex splitter = new System.Text.RegularExpressions.Regex("^\"(.*)\";\"(.*)\"$");
                    while (line != null)
                    {
                        // A line that does not match leaves a one-element array, so parsed[1]
                        // throws and the whole load falls into the catch. A repeated code also
                        // throws, from Hashtable.Add.
                        string[] parsed = splitter.Split(line);
                        ListeRFS.Add(parsed[1], parsed[2]);
                        line = file.ReadLine();
                    }
                    // Recorded only after every line parsed, so a failed load is retried on the
                    // next call.
                    _LastFileOpening = File.GetLastWriteTime(Parametres.ListRFSFile);
                }
                catch
                {
                    ListeRFS = null;
                }
                finally
                {
                    if (file != null) { file.Close(); }
                }
            }
            return ListeRFS;
        }

        protected override string GetValeur()
        {
            return RFSControl.Text;
        }

        protected override void SetValeur(string Code)
        {
            RFSControl.Text = Code;
        }

        protected override Control ObtenirObjetSaisie(out int Width)
        {
            // The base class receives the width of 72 through the out parameter along with the
            // control.
            Width = 72;
            return RFSControl;
        }

        void RFSControl_TextChanged(object sender, EventArgs e)
        {
            this.UpdateInfo();
        }

        protected override void ReLoad()
        {
            Correspondance = RFS();
            if (Correspondance == null)
                Correspondance = new OCorrespondanceTable();
        }
    }
}
