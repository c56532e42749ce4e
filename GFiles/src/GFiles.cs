/*
 * Keeps a flat file of fixed 15-byte records that can be read, appended, rewritten and deleted by
 * index. GestFile stores the last record read or added in dernier_lu and its index in
 * index_dernier_lu, so Put and Delete act on whatever Get, Next, Previous or Add touched last.
 * current_pos is a separate cursor that Next and Previous read at before moving it. A record is
 * either a GFRecordEan (code plus quantity) or a GFRecordCoupleMag (two store numbers); both share
 * one layout, and the last two bytes tell them apart.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;


namespace GFiles {

    public class GestFile {
        #region variable

        private string _filename;
        /// <summary>
        /// Record targeted by Put and Delete; null until a Get or Add succeeds.
        /// </summary>
        public GFRecord dernier_lu;
        /// <summary>
        /// Starts at -1, so Put before any Get or Add seeks before the file start and fails.
        /// </summary>
        public int index_dernier_lu;
        /// <summary>
        /// Cursor for Next and Previous only; Get, Add and Put leave it alone.
        /// </summary>
        private int current_pos;

        #endregion

        #region Proprietes

        public string Filename {
            get {
                return _filename;
            }
        }

        public int Current_Pos {
            get {
                return current_pos;
            }
        }

        #endregion

        #region constructeur

        public GestFile(string filename) {
            _filename = filename;
            current_pos = 0;
            index_dernier_lu = -1;
        }

        #endregion

        #region fonction

        /// <summary>
        /// Tries the EAN decoding first. A GFRecordCoupleMag stores Int16.MinValue in its last two
        /// bytes, the Qte setter rejects that value, and the exception sends such a record to the
        /// store-pair type.
        /// </summary>
        protected GFRecord CreateBuffer(byte[] array) {
            GFRecord Buffer = null;
            try {
                Buffer = new GFRecordEan(array);
            }
            catch {
                Buffer = new GFRecordCoupleMag(array);
            }
            return Buffer;
        }

        #endregion

        #region méthodes

        /// <summary>
        /// Uses integer division, so trailing bytes that don't fill a record are ignored; for
        /// example, a 47-byte file holds 3 records.
        /// </summary>
        public int Records() {
            try {
                FileInfo file = new FileInfo(_filename);
                return (int)(file.Length / GFRecord.SizeOf);
            }
            catch (Exception ex) {
                throw new Exception(String.Format("Err. Records sur {0} : {1}", _filename, ex.Message), ex);
            }
        }

        /// <summary>
        /// Writes the record's 15 bytes at the end of the file and then makes it the current
        /// record. Because the caller's object itself is kept, later changes to it followed by Put
        /// rewrite this same slot.
        /// </summary>
        public void Add(GFRecord record) {
            FileStream fs = null;
            try {
                fs = new FileStream(_filename, FileMode.Append, FileAccess.Write);
                fs.Write(record.ToArray(), 0, GFRecord.SizeOf);
                fs.Flush();
                // Records() reads the length again after the write, so the new record's index is
                // the count minus one.
                index_dernier_lu = Records() - 1;
                dernier_lu = record;
            }
            catch (Exception ex) {
                throw new Exception(String.Format("Err. Add -> File sur {0} : {1}", _filename, ex.Message), ex);
            }
            finally {
                if (fs != null)
                    fs.Close();
            }
        }

        public void Set() {
            Set(0);
        }

        /// <summary>
        /// The position isn't checked here; an out-of-range cursor only fails at the next Get.
        /// </summary>
        public void Set(int pos) {
            current_pos = pos;
        }

        /// <summary>
        /// Overwrites slot index_dernier_lu with the current bytes of dernier_lu, so it needs a
        /// prior Get or Add.
        /// </summary>
        public void Put() {
            FileStream fs = null;
            try {
                fs = new FileStream(_filename, FileMode.Open);

                fs.Seek((long)index_dernier_lu * GFRecord.SizeOf, SeekOrigin.Begin);
                fs.Write(dernier_lu.ToArray(), 0, GFRecord.SizeOf);
                fs.Flush();
            }
            catch (Exception ex) {
                throw new Exception(String.Format("Err. Put : {0}", ex.Message), ex);
            }
            finally {
                if (fs != null)
                    fs.Close();
            }
        }

        /// <summary>
        /// The range check runs outside the try block, so a bad position raises
        /// GFRecordNotFoundException unwrapped, while I/O errors come out wrapped in "Err. Get".
        /// </summary>
        public void Get(int pos) {
            if (pos < 0 || pos >= Records()) {
                throw new GFRecordNotFoundException("Record not found");
            }

            FileStream fs = null;
            try {
                fs = new FileStream(_filename, FileMode.Open);

                fs.Seek((long)pos * GFRecord.SizeOf, SeekOrigin.Begin);
                Byte[] Tbuffer = new Byte[GFRecord.SizeOf];
                fs.Read(Tbuffer, 0, GFRecord.SizeOf);
                dernier_lu = CreateBuffer(Tbuffer);
                index_dernier_lu = pos;
            }
            catch (Exception ex) {
                throw new Exception(String.Format("Err. Get : {0}", ex.Message), ex);
            }
            finally {
                if (fs != null)
                    fs.Close();
            }
        }

        /// <summary>
        /// The cursor only advances once Get succeeds, so reading past the end throws and leaves
        /// current_pos where it was.
        /// </summary>
        public void Next() {
            Get(current_pos);
            this.current_pos++;
        }

        public void Previous() {
            Get(current_pos);
            this.current_pos--;
        }

        /// <summary>
        /// Removes record index_dernier_lu by copying each later record one slot down and then
        /// cutting the last slot off. Afterwards that index holds the record that used to follow,
        /// or it lies past the end if the last record was removed.
        /// </summary>
        public void Delete() {
            if (index_dernier_lu < 0 || index_dernier_lu >= Records()) {
                return;
            }

            FileStream fs = null;
            try {
                fs = new FileStream(_filename, FileMode.Open);

                // Records() is evaluated again on each pass, but the length doesn't change until
                // SetLength. On the last pass the read starts at the end of the file, so the
                // buffer stays zeroed; that slot is then removed by the truncation.
                for (long index = index_dernier_lu; index < Records(); index++) {
                    //on lit un record
                    fs.Seek((index + 1) * GFRecord.SizeOf, SeekOrigin.Begin);
                    Byte[] Tbuffer = new Byte[GFRecord.SizeOf];
                    // Read bytes from the file.
                    fs.Read(Tbuffer, 0, GFRecord.SizeOf);
                    //on le réecrit a l'index
                    fs.Seek(index * GFRecord.SizeOf, SeekOrigin.Begin);
                    fs.Write(Tbuffer, 0, GFRecord.SizeOf);
                }
                fs.SetLength((Records() - 1) * GFRecord.SizeOf);
            }
            catch (Exception ex) {
                throw new Exception(String.Format("Err. Delete : {0}", ex.Message), ex);
            }
            finally {
                if (fs != null)
                    fs.Close();
            }
        }

        /// <summary>
        /// Keeps the first pos records. For example, pos 2 leaves 30 bytes, and a pos beyond the
        /// count extends the file with zero bytes.
        /// </summary>
        public void Truncate(int pos) {
            FileStream fs = null;
            try {
                fs = new FileStream(_filename, FileMode.Open);
                fs.SetLength(pos * GFRecord.SizeOf);
            }
            catch (Exception ex) {
                throw new Exception(String.Format("Err. Truncate : {0}", ex.Message), ex);
            }
            finally {
                if (fs != null)
                    fs.Close();
            }
        }
        #endregion
    }//Classe

    public class GFRecordNotFoundException : Exception {
        public GFRecordNotFoundException(string Message)
            : base(Message) { }
    }

    /// <summary>
    /// Common 15-byte layout: GestFile reads and writes exactly SizeOf bytes per slot, and
    /// subclasses fill the bytes through the two FromArray/ToArray hooks.
    /// </summary>
    public abstract class GFRecord {
        public static readonly int SizeOf = 15;

        public GFRecord() { }

        /// <summary>
        /// Calls the abstract FromArray from the base constructor. Subclass field initializers such
        /// as _Ean = "" have already run by then, so the decoded values are not overwritten
        /// afterwards.
        /// </summary>
        public GFRecord(byte[] array) {
            FromArray(array);
        }

        public abstract void FromArray(byte[] array);

        protected abstract void ToArray(byte[] array);

        public abstract bool IsSame(GFRecord record);

        /// <summary>
        /// Starts from an all-zero buffer so bytes that the subclass doesn't write stay 0.
        /// GFRecordEan relies on this because it uses the first zero byte as the end of its code.
        /// </summary>
        public Byte[] ToArray() {
            Byte[] Tbyte = new Byte[SizeOf];
            Array.Clear(Tbyte, 0, Tbyte.Length);

            ToArray(Tbyte);
            return Tbyte;
        }
    }//Classe GFRecord

    public class GFRecordEan : GFRecord {
        public const int EanType = 13;
        string _Ean = "";
        short _Qte = 0;

        public GFRecordEan() { }

        public GFRecordEan(byte[] array) : base(array) { }

        /// <summary>
        /// Needs at least one character and only ASCII digits; an empty string is not numeric.
        /// </summary>
        public static Boolean IsNumeric(string Ean) {
            Regex sa = new Regex("^([0-9]+)$");
            return sa.IsMatch(Ean);
        }

        /// <summary>
        /// Compares the computed check digit with the 13th character of the padded code. A
        /// non-digit character makes Convert.ToByte throw, and the catch turns that into false.
        /// </summary>
        public static bool CheckKey(string Ean) {
            string EanFormatted = GetFormattedEan(Ean);
            try {
                if (GFRecordEan.ComputeEanKey(Ean) == Convert.ToByte(EanFormatted[GFRecordEan.EanType - 1].ToString()))
                    return true;
            }
            catch {
                return false;
            }
            return false;
        }

        /// <summary>
        /// Digits at even indexes 0–10 count once and those at odd indexes 1–11 count three times;
        /// the result is 10 minus the sum modulo 10, with 10 becoming 0. For "4006381333931":
        /// 4+0+3+1+3+9=20 and (0+6+8+3+3+3)*3=69, so the sum is 89 and the key is 10−9=1. The
        /// largest possible sum is 216, which fits in a byte.
        /// </summary>
        public static byte ComputeEanKey(string CodeEan13) {
            string EanFormatted = GetFormattedEan(CodeEan13);

            byte Somme = 0;
            for (int i = 0; i < GFRecordEan.EanType - 1; i += 2)
                Somme += Convert.ToByte(EanFormatted[i].ToString());

            for (int i = 1; i < GFRecordEan.EanType - 1; i += 2)
                Somme += (byte)(Convert.ToByte(EanFormatted[i].ToString()) * 3);

            Somme = (byte)(10 - (Somme % 10));
            if (Somme == 10)
                Somme = 0;
            return Somme;
        }

        /// <summary>
        /// A numeric code is left-padded with zeros ("12345" becomes "0000000012345"); any other
        /// code is right-padded with spaces. Input longer than 13 characters comes back unchanged.
        /// </summary>
        public static string GetFormattedEan(string unformat_ean) {
            string formattedEan;
            if (IsNumeric(unformat_ean))
                formattedEan = String.Format("{0,13}", unformat_ean).Replace(" ", "0");
            else
                formattedEan = String.Format("{0,-13}", unformat_ean);

            return formattedEan;
        }

        public Boolean IsEan13 {
            get {
                return IsNumeric(Ean);
            }
        }

        public string EanFormatted {
            get {
                return GetFormattedEan(_Ean);
            }
        }

        public string Ean {
            get {
                return _Ean;
            }
            set {
                // The code is stored in upper case, and anything longer than 13 characters is
                // rejected so it can't reach the quantity bytes at offsets 13–14.
                string tmpEan = value.ToUpper();
                if (tmpEan.Length < 0 || tmpEan.Length > EanType)
                    throw new Exception("Code EAN invalide");
                _Ean = tmpEan;
            }
        }

        public short Qte {
            get {
                return _Qte;
            }
            set {
                // Int16.MinValue is reserved as the GFRecordCoupleMag marker, so an EAN record can
                // never carry it.
                if (value == Int16.MinValue)
                    throw new Exception("Quantité invalide!");
                _Qte = value;
            }
        }

        /// <summary>
        /// The quantity sits in bytes 13–14 in platform byte order, and it is set first so that a
        /// store-pair marker throws before any other decoding. The code is the ASCII text before
        /// the first zero byte in bytes 0–12; if there is no zero, all 13 bytes are used.
        /// </summary>
        public override void FromArray(byte[] array) {
            Qte = BitConverter.ToInt16(array, SizeOf - 2);
            int i;
            for (i = 0; i < array.Length - 2; i++)
                if (array[i] == 0)
                    break;
            Ean = System.Text.Encoding.ASCII.GetString(array, 0, i);
        }

        protected override void ToArray(byte[] TByte) {
            Byte[] TTmp = System.Text.Encoding.ASCII.GetBytes(_Ean);
            Array.Copy(TTmp, 0, TByte, 0, TTmp.Length);

            TTmp = BitConverter.GetBytes(Qte);
            Array.Copy(TTmp, 0, TByte, SizeOf - 2, 2);
        }

        /// <summary>
        /// Gives, for example, "0000000012345Q7" for code 12345 and quantity 7.
        /// </summary>
        public override string ToString() {
            return String.Format("{0}Q{1}", EanFormatted, _Qte);
        }

        /// <summary>
        /// Compares only the codes; records with different quantities still match.
        /// </summary>
        public override bool IsSame(GFRecord record) {
            if (record is GFRecordEan && _Ean == ((GFRecordEan)record)._Ean)
                return true;
            else
                return false;
        }
    }//Classe GFRecordEan

    public class GFRecordCoupleMag : GFRecord {
        short _MagCred, _MagDeb;

        public GFRecordCoupleMag() { }

        public GFRecordCoupleMag(byte[] array) : base(array) { }

        public short MagCred {
            get {
                return _MagCred;
            }
            set {
                if (value < 0 || value > 999)
                    throw new Exception("Magasin invalide!");
                _MagCred = value;
            }
        }

        public short MagDeb {
            get {
                return _MagDeb;
            }
            set {
                if (value < 0 || value > 999)
                    throw new Exception("Magasin invalide!");
                _MagDeb = value;
            }
        }

        public static string FormatMag(short MagD, short MagC) {
            // Pads each number to three digits, for example debit 5 and credit 12 give "D005C012".
            return String.Format("D{0:000}C{1:000}", MagD, MagC);
        }

        /// <summary>
        /// Sets the fields directly, which bypasses the 0–999 check in the setters.
        /// </summary>
        public override void FromArray(byte[] array) {
            _MagCred = BitConverter.ToInt16(array, 2);
            _MagDeb = BitConverter.ToInt16(array, 0);
        }

        /// <summary>
        /// Bytes 0–1 hold the debit store and 2–3 the credit store; bytes 4–12 stay zero.
        /// </summary>
        protected override void ToArray(byte[] array) {
            //MagD
            Array.Copy(BitConverter.GetBytes(_MagDeb), 0, array, 0, 2);
            //MagC
            Array.Copy(BitConverter.GetBytes(_MagCred), 0, array, 2, 2);

            //Quantity not used
            Array.Copy(BitConverter.GetBytes(Int16.MinValue), 0, array, SizeOf - 2, 2);
        }

        public override string ToString() {
            return FormatMag(this._MagDeb, this._MagCred);
        }

        /// <summary>
        /// Matches only another store pair with the same debit and credit stores.
        /// </summary>
        public override bool IsSame(GFRecord record) {
            if (record is GFRecordCoupleMag) {
                if (_MagCred == ((GFRecordCoupleMag)record)._MagCred &&
                    _MagDeb == ((GFRecordCoupleMag)record)._MagDeb)
                    return true;
                else
                    return false;
            }
            else
                return false;
        }
    }
}
