/*
 * Draws the records of a GestFile as a scrollable list of fixed-height rows, with a selection, a
 * long-press context menu (modify, delete, header change, statistics) and a running session
 * quantity. Add, TronquerFile and the menu handlers change the file through _CurrentFile, keep
 * _QteSession in step with the GFRecordEan quantities they add or remove, and raise the matching
 * events. OnPaint reads rows through its own GestFile on the same file name. PremAffich,
 * IndexSelected and nb_affichables tie the scroll bar, the painting and hit-testing together, and
 * a PaintElement handler may take over the drawing of any row.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using GFiles;

namespace ObjMobile
{
    public class OListe : Panel
    {
        #region Attributs privés
        /// <summary>
        /// Press point and 1.5-second timer used to open the context menu on a long press.
        /// </summary>
        protected Point LastMousePoint = new Point();
        protected Timer LastMouseTimer = new Timer();
        /// <summary>
        /// Row height in pixels, shared by painting, hit-testing and the visible row count.
        /// </summary>
        private float hauteur_code = 12;

        private int nb_affichables;
        /// <summary>
        /// Index of the selected record, or -1 when none is selected.
        /// </summary>
        private int IndexSelected = -1;
        private GestFile _CurrentFile = null;
        private VScrollBar vScrollBar1;
        private ContextMenu contextMenuCodes;
        private MenuItem menuItemModify;
        private MenuItem menuItemDelete;
        private MenuItem menuItemStats;
        private MenuItem menuItemModifE;
        /// <summary>
        /// Records at or after this index may have a repeated entry merged into them by Add. The
        /// default of -1 allows merging at any index.
        /// </summary>
        private int _PosPrecompt = -1;
        /// <summary>
        /// Index of the record drawn in the top row; it equals the scroll bar value.
        /// </summary>
        private int PremAffich;
        /// <summary>
        /// Sum of quantities added during this control's life, less those deleted or truncated; it
        /// is not reloaded from the file.
        /// </summary>
        private int _QteSession;
        private int _QteTotale;
        private MenuItem menuItemSep1;
        private MenuItem menuItemSep2;
        #endregion Attributs privés

        #region Delegues & Events
        /// <summary>
        /// Each event has its own private delegate field so the class can test it for null and
        /// invoke it directly.
        /// </summary>
        private GFRecordEventHandler _BeforeModify;
        public event GFRecordEventHandler BeforeModify
        {
            add
            {
                _BeforeModify += value;
            }
            remove
            {
                _BeforeModify -= value;
            }
        }

        private ModifEnteteEventHandler _ModifEntete;
        public event ModifEnteteEventHandler ModifEntete
        {
            add
            {
                _ModifEntete += value;
            }
            remove
            {
                _ModifEntete -= value;
            }
        }

        private StatsEventHandler _ShowStats;
        public event StatsEventHandler ShowStats
        {
            add
            {
                _ShowStats += value;
            }
            remove
            {
                _ShowStats -= value;
            }
        }

        private OListePaintRecordEventHandler _PaintElement;
        public event OListePaintRecordEventHandler PaintElement
        {
            add
            {
                _PaintElement += value;
            }
            remove
            {
                _PaintElement -= value;
            }
        }

        private GFRecordEventHandler _AfterAdd;
        public event GFRecordEventHandler AfterAdd
        {
            add
            {
                _AfterAdd += value;
            }
            remove
            {
                _AfterAdd -= value;
            }
        }

        private GFRecordEventHandler _AfterDelete;
        public event GFRecordEventHandler AfterDelete
        {
            add
            {
                _AfterDelete += value;
            }
            remove
            {
                _AfterDelete -= value;
            }
        }

        private GFRecordChangeEventHandler _AfterModify;
        public event GFRecordChangeEventHandler AfterModify
        {
            add
            {
                _AfterModify += value;
            }
            remove
            {
                _AfterModify -= value;
            }
        }
        #endregion Delegues & Events


        #region Propriétés
        public int PosPrecompt
        {
            get { return _PosPrecompt; }
            set { _PosPrecompt = value; }
        }

        public int Records
        {
            get { return _CurrentFile.Records(); }
        }
        #endregion Propriétés

        #region public methods

        public OListe(int width, int height, string fichier_codes)
        {
            this.Width = width;
            this.Height = height;
            _CurrentFile = new GestFile(fichier_codes);

            // Rows that fit inside the 1-pixel border. For example, a height of 200 gives (198) /
            // 12 = 16.5, truncated to 16.
            nb_affichables = (int)((this.Height - 2)/hauteur_code);
            
            //
            // Contruction visuels
            //
            InitializeComponent();
            vScrollBar1.Maximum = this.CalcMax();
            vScrollBar1.Minimum = 0;
            // One scroll step moves the view by one record.
            vScrollBar1.LargeChange = 1;
            vScrollBar1.Height = this.Height;
            vScrollBar1.Location = new System.Drawing.Point(this.Width - vScrollBar1.Width, 0);
            // Hidden until OnPaint finds more records than fit.
            vScrollBar1.Hide();
            this.Width -= vScrollBar1.Width;
            this.Controls.Add(vScrollBar1);
            
            _QteSession = 0;

            //
            // Selection du dernier
            //
            if (_CurrentFile.Records() > 0)
            {
                // Opens on the last record and scrolls so that it is the bottom visible row.
                _CurrentFile.Set(_CurrentFile.Records() - 1);
                _CurrentFile.Get(_CurrentFile.Records() - 1);
                this.SelectItem(_CurrentFile.Records() - 1);
            }

            //
            // Registering events
            //
            this.MouseDown += new MouseEventHandler(OListe_MouseDown);
            this.MouseUp +=new MouseEventHandler(OListe_MouseUp);
            contextMenuCodes.Popup += new EventHandler(this.contextMenuCodes_Popup);
            contextMenuCodes.Disposed += new EventHandler(this.contextMenuCodes_Disposed);

            // Started only by MouseDown; MouseUp stops it.
            LastMouseTimer.Enabled = false;
            LastMouseTimer.Tick += new EventHandler(LastMouseTimer_Tick);

        }

        /// <summary>
        /// Removes every record after position and takes their quantities off the session total.
        /// The loop ends only when an exception is thrown, normally by Next reading past the end.
        /// Any exception is swallowed. A selection among the removed records moves to the last
        /// record kept.
        /// </summary>
        public void TronquerFile(int position)
        {
            _CurrentFile.Set(position);
            int qte = 0;
            try
            {
                while (true)
                {
                    _CurrentFile.Next();
                    if (_CurrentFile.dernier_lu is GFRecordEan)
                    { qte += ((GFRecordEan)_CurrentFile.dernier_lu).Qte; }
                }
            }
            catch { }
            _CurrentFile.Truncate(position);
            _QteSession -= qte;
            // Truncating at 0 gives SelectItem(-1), which is ignored, so the selection stays
            // cleared.
            if (IndexSelected >= position)
            {
                IndexSelected = -1;
                SelectItem(position - 1);
            }
        }

        /// <summary>
        /// Highest first-visible index. For example, 20 records with 16 visible rows gives 4, so
        /// the view can start at 0 through 4 and the last view shows 4 to 19. When every record
        /// fits, the record count is returned, and the bar is hidden then.
        /// </summary>
        public int CalcMax()
        {
            int max;
            if (_CurrentFile.Records() > nb_affichables)
            { max = _CurrentFile.Records() - nb_affichables; }
            else { max = _CurrentFile.Records(); }
            return max;
        }

        /// <summary>
        /// The session quantity always grows by the record's quantity, whether the record is merged
        /// or appended. A GFRecordEan that IsSame as the last record of the file is merged into it
        /// only when that record sits at or after PosPrecompt. Records before PosPrecompt are never
        /// merged into.
        /// </summary>
        public void Add(GFRecord record)
        {
            if (record is GFRecordEan)
            { _QteSession += ((GFRecordEan)record).Qte; }

            // Loading the last record into dernier_lu is what IsSame compares the new record
            // against.
            bool same_last = false;
            if (this._CurrentFile.Records() > 0)
                _CurrentFile.Get(_CurrentFile.Records() - 1);
            if ((this._CurrentFile.Records() > 0) && record.IsSame(_CurrentFile.dernier_lu))
            {
                ///
                // Juste en mémoire la dernière saisie
                ///
                _CurrentFile.Get(_CurrentFile.Records() - 1);
                // The last record is read twice: old comes from the first read, and the merge
                // below changes the record from the second read. Both go to AfterModify.
                GFRecord old = _CurrentFile.dernier_lu;
                _CurrentFile.Get(_CurrentFile.Records() - 1);

                same_last = true;

                if (record is GFRecordEan)
                {
                    // For example, with PosPrecompt at 5, a last record at index 7 is merged into,
                    // while one at index 3 is left alone and the new record is appended.
                    if (_CurrentFile.index_dernier_lu >= _PosPrecompt)
                    {
                        ((GFRecordEan)_CurrentFile.dernier_lu).Qte += ((GFRecordEan)record).Qte;
                        this._CurrentFile.Put();
                        if (_AfterModify != null)
                        {
                            _AfterModify(_CurrentFile.index_dernier_lu, old, _CurrentFile.dernier_lu);
                        }
                    }
                    else
                    {
                        same_last = false;
                    }
                }
            }

            if (!same_last)
            {
                this._CurrentFile.Add(record);
                // Widened here for the new record; OnPaint recomputes the exact maximum with
                // CalcMax.
                vScrollBar1.Maximum++;

                if (_AfterAdd != null)
                {
                    _AfterAdd(_CurrentFile.index_dernier_lu, _CurrentFile.dernier_lu);
                }
            }

            // Reached after both merging and appending, so the last record becomes selected and
            // visible.
            SelectItem(_CurrentFile.Records() - 1);
            Invalidate(); 
        }

        /// <summary>
        /// Scrolls so the chosen record is the bottom row, or the view starts at 0 if it is near
        /// the top. For example, with 16 visible rows, Position 20 gives PremAffich 5 (rows 5 to
        /// 20), and Position 3 gives -12, clamped to 0. Out-of-range positions return without
        /// changing anything.
        /// </summary>
        public void SelectItem(int Position)
        {
            if ((Position < 0) || (Position >= _CurrentFile.Records()))
                return;

            PremAffich = Position - nb_affichables + 1;
            if (PremAffich < 0)
                PremAffich = 0;
            // A changed value raises ValueChanged, which copies it back into PremAffich and
            // invalidates.
            vScrollBar1.Value = PremAffich;
            IndexSelected = Position;
            UpdateSelection();
        }
        #endregion public methods

        #region Code généré par le concepteur
        private void InitializeComponent()
        {

            this.contextMenuCodes = new ContextMenu();
            this.menuItemModify = new MenuItem();
            this.menuItemDelete = new MenuItem();
            this.menuItemStats = new MenuItem();
            this.menuItemModifE = new MenuItem();
            this.menuItemSep1 = new MenuItem();
            this.menuItemSep2 = new MenuItem();
            this.contextMenuCodes.MenuItems.Add(this.menuItemModify);
            this.contextMenuCodes.MenuItems.Add(this.menuItemDelete);
            this.contextMenuCodes.MenuItems.Add(this.menuItemSep1);
            this.contextMenuCodes.MenuItems.Add(this.menuItemModifE);
            this.contextMenuCodes.MenuItems.Add(this.menuItemSep2);
            this.contextMenuCodes.MenuItems.Add(this.menuItemStats);
            // 
            // menuItemModify
            // 
            this.menuItemModify.Text = "Modifier";
            this.menuItemModify.Click += new EventHandler(this.menuItemModify_Click);
            // 
            // menuItemDelete
            // 
            this.menuItemDelete.Text = "Supprimer";
            this.menuItemDelete.Click += new EventHandler(this.menuItemDelete_Click);
            // 
            // menuItemStats
            // 
            this.menuItemStats.Text = "Statistiques";
            this.menuItemStats.Click += new EventHandler(this.menuItemStats_Click);
            // 
            // menuItemModifE
            // 
            this.menuItemModifE.Text = "Modif. Entête";
            this.menuItemModifE.Click += new EventHandler(this.menuItemModifE_Click);
            this.menuItemSep1.Text = "-";
            this.menuItemSep2.Text = "-";
            // 
            // vScrollBar1
            // 
            this.vScrollBar1 = new VScrollBar();
            this.vScrollBar1.ValueChanged += new EventHandler(this.vScrollBar1_ValueChanged);
        }
        #endregion

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Ceci est prévu pour eviter un flicker de l'ecran
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Painting reads through a second GestFile on the same file, so it does not change
            // dernier_lu on _CurrentFile. Put and Delete take no index, and the menu handlers rely
            // on the record they read just before.
            GestFile _CurrentFile = new GestFile(this._CurrentFile.Filename);
            Bitmap db_bitmap = null;
            Graphics db = e.Graphics;
            // When enabled, drawing goes to a bitmap that is copied to the screen in one call at
            // the end.
            if (Parametres.ListDoubleBuffering)
            {
                //
                // Tentative de synchro memoire 
                //
                db_bitmap = new Bitmap(this.Bounds.Width, this.Bounds.Height);
                db = Graphics.FromImage(db_bitmap);
            }

            // Starts at 1 to leave the top border line free.
            float position = 1;


            if (_CurrentFile.Records() > 0)
            {
                vScrollBar1.Maximum = this.CalcMax();
                if (_CurrentFile.Records() <= nb_affichables)
                { vScrollBar1.Hide(); }
                else { vScrollBar1.Show(); }
                // A Get past the end throws, and the catch stops the loop at the first missing
                // row.
                for (int i = PremAffich; i < PremAffich + nb_affichables; i++)
                {
                    try
                    {
                        _CurrentFile.Get(i);
                        Rectangle rect;
                        // With the scroll bar shown, the row is narrowed by its width.
                        if (this.Records > nb_affichables)
                        {
                            rect = new Rectangle(2, (int)position, this.Width - vScrollBar1.Width - 3, (int)hauteur_code + 1);
                        }
                        else
                        {
                            rect = new Rectangle(2, (int)position, this.Width - 4, (int)hauteur_code + 1);
                        }
                        // A PaintElement handler sets this to true when it has drawn the row
                        // itself; the default drawing is then skipped.
                        bool redirected = false;
                        if (_PaintElement != null)
                        {
                            bool selected = false;
                            if (IndexSelected == i)
                            {
                                selected = true;
                            }
                            _PaintElement(this, _CurrentFile.dernier_lu, i, selected, db, rect, ref redirected);
                        }

                        if (!redirected)
                        {
                            GFRecord rc = _CurrentFile.dernier_lu;

                            Brush brush;
                            if (IndexSelected == i)
                            { db.FillRectangle(SystemBrushes.Highlight, rect); brush = SystemBrushes.HighlightText; }
                            else { db.FillRectangle(SystemBrushes.Window, rect); brush = SystemBrushes.WindowText; }

                            using (Font font = new Font("Arial", 8, FontStyle.Regular))
                                db.DrawString(rc.ToString(), font, brush, 5, position);
                        }
                        // Advances even for rows drawn by the handler, so later rows keep their
                        // places.
                        position += hauteur_code;
                    }
                    catch
                    {
                        break;
                    }
                }

            }



            // OnPaintBackground draws nothing, so the area under the last row is filled here to
            // erase old content.
            if ((int)position < this.Bounds.Bottom - 2)
            {
                db.FillRectangle(SystemBrushes.Window, new Rectangle(2, (int)position,
                    this.Width - 4, this.Bounds.Height - 1 - (int)position));
            }
            db.DrawLine(Pens.White, 1, 1, 1, this.Height - 2);
            // The white inner edge on the right follows the scroll bar when one is shown.
            if (Records > nb_affichables)
            {
                db.DrawLine(Pens.White, this.Width - vScrollBar1.Width - 1, 1,
                    this.Width - vScrollBar1.Width - 1, this.Height - 2);
            }
            else
            {
                db.DrawLine(Pens.White, this.Width - 2, 1, this.Width - 2,
                    this.Height - 2);
            }
            db.DrawRectangle(Pens.Black, new Rectangle(0, 0, this.Width - 1, this.Height - 1));

            if (Parametres.ListDoubleBuffering)
            {
                e.Graphics.DrawImage(db_bitmap, 0, 0);
                db.Dispose();
                db_bitmap.Dispose();
            }
        }

        private void vScrollBar1_ValueChanged(object sender, EventArgs e)
        {
            PremAffich = vScrollBar1.Value;
            Invalidate();
        }

        public void DeclencheMenu()
        {
            // Opens the menu at a fixed point inside the control, whatever the mouse position.
            contextMenuCodes.Show(this, new Point(Width / 4, Height / 3));
        }

        void contextMenuCodes_Popup(object sender, EventArgs e)
        {
            // Enabled first; UpdateSelection disables them again when nothing is selected.
            menuItemModify.Enabled = true;
            menuItemDelete.Enabled = true;
            UpdateSelection();
        }

        public void OListe_MouseDown(object sender, MouseEventArgs e)
        {
            SearchSelection(new Point(e.X, e.Y));
            LastMousePoint = new Point(e.X, e.Y);
            // A press held for 1500 ms opens the context menu at the press point; MouseUp before
            // then stops the timer.
            LastMouseTimer.Interval = 1500;
            LastMouseTimer.Enabled = true;
        }

        void LastMouseTimer_Tick(object sender, EventArgs e)
        {
            LastMouseTimer.Enabled = false;
            contextMenuCodes.Show(this, LastMousePoint);
        }

        private void OListe_MouseUp(object sender, MouseEventArgs e)
        {
            LastMouseTimer.Enabled = false;
        }

        /// <summary>
        /// Maps a click to a row. For example, a click at Y = 30 with PremAffich 4 gives (29 / 12)
        /// = 2, so record 6. Clicks at Y &lt;= 0 or below the last drawn row keep the old
        /// selection, and the list is repainted only when the selection changes.
        /// </summary>
        public void SearchSelection(Point pclic)
        {
            try
            {
                int old = IndexSelected;
                float hauteur_total;
                if (_CurrentFile.Records() > nb_affichables)
                    hauteur_total = (hauteur_code*nb_affichables) + 1;
                else
                    hauteur_total = (hauteur_code * _CurrentFile.Records()) + 1;

                if ((pclic.Y < hauteur_total) &&
                    (pclic.Y > 0))
                {
                    int offset = (int)((pclic.Y - 1) / hauteur_code);
                    IndexSelected = PremAffich + offset;
                }
                if (old != IndexSelected)
                    this.Refresh();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        protected void UpdateSelection()
        {
            if (IndexSelected >= 0)
            {
                _CurrentFile.Get(IndexSelected);

                string str = _CurrentFile.dernier_lu.ToString();
                if (_CurrentFile.dernier_lu is GFRecordEan)
                {
                    // For example, an Ean of 123 with Qte 2 labels the item "Modifier 123Q2".
                    str = ((GFRecordEan)_CurrentFile.dernier_lu).Ean + "Q" + ((GFRecordEan)_CurrentFile.dernier_lu).Qte.ToString();
                }

                menuItemModify.Text = "Modifier " + str;
                menuItemModify.Enabled = true;
                menuItemDelete.Enabled = true;
            }
            else
            {
                menuItemModify.Text = "Modifier";
                menuItemModify.Enabled = false;
                menuItemDelete.Enabled = false;
            }
        }


        private void menuItemDelete_Click(object sender, EventArgs e)
        {
            _CurrentFile.Get(IndexSelected);
            // A GFRecordCoupleMag in the first position cannot be deleted.
            if ((_CurrentFile.dernier_lu is GFRecordCoupleMag) && (IndexSelected == 0))
            {
                return;
            }

            // The second button (No) is the default.
            if (MessageBox.Show(string.Format("Etes vous sûr de vouloir supprimer {0} ?",
                _CurrentFile.dernier_lu.ToString()), "Attention",
                MessageBoxButtons.YesNo, MessageBoxIcon.Warning,
                MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                if (_CurrentFile.dernier_lu is GFRecordEan)
                {
                    _QteSession -= ((GFRecordEan)_CurrentFile.dernier_lu).Qte;
                }
                _CurrentFile.Delete();

                if (_AfterDelete != null)
                {
                    _AfterDelete(_CurrentFile.index_dernier_lu, _CurrentFile.dernier_lu);
                }

                // After a delete the last record is selected, not the neighbour of the deleted
                // one, and none when the file is empty.
                IndexSelected = -1;
                SelectItem(_CurrentFile.Records() - 1);
                Invalidate();
            }
        }

        private void menuItemModify_Click(object sender, EventArgs e)
        {
            _CurrentFile.Get(this.IndexSelected);
            GFRecord old = _CurrentFile.dernier_lu;
            _CurrentFile.Get(this.IndexSelected);
            // The old quantity is removed before BeforeModify and the new one added after it. If
            // the handler changes the quantity from 3 to 5, the session total rises by 2.
            if (_CurrentFile.dernier_lu is GFRecordEan)
                _QteSession -= ((GFRecordEan)_CurrentFile.dernier_lu).Qte;

            if (this._BeforeModify != null)
            {
                _BeforeModify(_CurrentFile.index_dernier_lu, _CurrentFile.dernier_lu);
            }

            if (_CurrentFile.dernier_lu is GFRecordEan)
                _QteSession += ((GFRecordEan)_CurrentFile.dernier_lu).Qte;

            // Writes dernier_lu, so edits the handler made to the record it was given are saved.
            _CurrentFile.Put();

            if (_AfterModify != null)
            {
                _AfterModify(_CurrentFile.index_dernier_lu, old, _CurrentFile.dernier_lu);
            }
        }

        private void menuItemStats_Click(object sender, EventArgs e)
        {
            // The total is recounted from every record on each request, while _QteSession is the
            // running figure kept since construction.
            _QteTotale = 0;
            for (int i = 0; i < _CurrentFile.Records(); i++)
            {
                _CurrentFile.Get(i);
                if (_CurrentFile.dernier_lu is GFRecordEan)
                {
                    _QteTotale += ((GFRecordEan)_CurrentFile.dernier_lu).Qte;
                }
            }

            if (_ShowStats != null)
            {
                _ShowStats(_QteSession, _QteTotale);
            }
        }

        private void contextMenuCodes_Disposed(object sender, EventArgs e)
        {
            // Repaints once the menu is gone, so its image does not stay over the list.
            this.Refresh();
        }

        private void menuItemModifE_Click(object sender, EventArgs e)
        {
            if (_ModifEntete != null)
            {
                _ModifEntete(this);
            }
            this.Refresh();
        }

        private void _CurrentFile_msg(string msg)
        {
            MessageBox.Show(msg);
        }

    }   // class OListe
}   // namespace ObjMobile
