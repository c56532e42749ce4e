/*
 * Keeps a running quantity for the records added to an OListe after a starting point. Commencer
 * takes the current record count as the start, resets the total and subscribes to the list's add,
 * delete and modify events. Each handler adjusts the total for GFRecordEan records at or after the
 * start and raises EvUpdateQte with the old and new totals. Arreter unsubscribes from those
 * events. AnnulePrecompte truncates the list at the start.
 */
using System;
using ObjMobile;
using GFiles;

namespace ScanMobile
{
    public class Precomptage
    {
        private OListe Parent;
        /// <summary>
        /// -1 means not started; otherwise this is the index of the first counted record.
        /// </summary>
        private int Position = -1;

        private int _Qte = 0;
        private int _QteAttendue = 1;

        public Precomptage(OListe obj)
        {
            Parent = obj;
        }

        public int Qte
        {
            get { return _Qte; }
        }

        public int QteAttendue
        {
            get { return _QteAttendue; }
        }

        public void SetComptageAttendu(int pQteAttendue)
        {
            _QteAttendue = pQteAttendue;
        }

        /// <summary>
        /// True for indexes at or after the start; false for any index while Position is -1.
        /// </summary>
        public bool AppartientAuPrecomptage(int Index)
        {
            if (Position < 0) return false;
            if (Index >= Position) return true;
            return false;
        }

        public void Commencer()
        {
            // A second call changes nothing, so the total is not reset and the handlers are not
            // subscribed twice.
            if (Position >= 0) return;
            this.Position = Parent.Records;
            Parent.PosPrecompt = this.Position;

            this._Qte = 0;
            if (EvUpdateQte != null) EvUpdateQte(0, 0,this);

            Parent.AfterAdd += new GFRecordEventHandler(Parent_AfterAdd);
            Parent.AfterDelete += new GFRecordEventHandler(Parent_AfterDelete);
            Parent.AfterModify += new GFRecordChangeEventHandler(Parent_AfterModify);
        }

        public void Arreter()
        {
            if (Position == -1) return;
            Parent.PosPrecompt = -1;

            // Removal works with new delegates because delegates to the same method on the same
            // instance compare equal.
            Parent.AfterAdd -= new GFRecordEventHandler(Parent_AfterAdd);
            Parent.AfterDelete -= new GFRecordEventHandler(Parent_AfterDelete);
            Parent.AfterModify -= new GFRecordChangeEventHandler(Parent_AfterModify);
        }

        public void AnnulePrecompte()
        {
            Parent.PosPrecompt = -1;
            Parent.TronquerFile(Position);
        }

        private  void Parent_AfterAdd(int PosFile, GFRecord record)
        {
            if (PosFile < Position) return;
            if (!(record is GFRecordEan)) return;

            int OldQte= this._Qte;
            this._Qte += ((GFRecordEan)record).Qte;
            if (EvUpdateQte != null) EvUpdateQte(OldQte, this._Qte,this);
        }

        private void Parent_AfterDelete(int PosFile, GFRecord record)
        {
            if (PosFile < Position) return;
            if (!(record is GFRecordEan)) return;

            int OldQte = this._Qte;
            this._Qte -= ((GFRecordEan)record).Qte;
            if (EvUpdateQte != null) EvUpdateQte(OldQte, this._Qte,this);
        }

        void Parent_AfterModify(int PosFile, GFRecord OldRecord, GFRecord NewRecord)
        {
            if (PosFile < Position) return;
            if (!(NewRecord is GFRecordEan)) return;
            if (!(OldRecord is GFRecordEan)) return;

            int OldQte = this._Qte;
            // For example, changing a record's Qte from 3 to 5 subtracts 3 and adds 5, so a total
            // of 10 becomes 12.
            this._Qte -= ((GFRecordEan)OldRecord).Qte;
            this._Qte += ((GFRecordEan)NewRecord).Qte;
            if (EvUpdateQte != null) EvUpdateQte(OldQte, this._Qte,this);
        }

        public event EvUpdateQteEventHandler EvUpdateQte;

    }// class

    public delegate void EvUpdateQteEventHandler(int OldQte, int NewQte, Precomptage source);
}
