/*
 * Tests the record file layer: a GestFile over a temporary file holding store-pair and code
 * records, reached by index or by cursor, plus the static check-digit and padding rules and the
 * setter range checks. xUnit makes a new instance for each test, so each test starts from its own
 * empty file, which Dispose removes.
 */
using System;
using System.IO;
using GFiles;
using Xunit;

namespace ScanMobile.Tests
{
    public class GFilesTests : IDisposable
    {
        /// <summary>
        /// GetTempFileName creates the file empty, so each test starts with zero records.
        /// </summary>
        private readonly string path = Path.GetTempFileName();

        /// <summary>
        /// Shared with ObjMobileTests to build the code records that it writes into lists.
        /// </summary>
        internal static GFRecordEan Ean(string code, short qte)
        {
            GFRecordEan record = new GFRecordEan();
            record.Ean = code;
            record.Qte = qte;
            return record;
        }

        [Fact]
        public void Records_stay_in_place_through_add_get_put_next_delete_and_truncate()
        {
            GestFile file = new GestFile(path);
            GFRecordCoupleMag pair = new GFRecordCoupleMag();
            pair.MagDeb = 5;
            pair.MagCred = 999;
            file.Add(pair);
            file.Add(Ean("3017620422003", 1));
            file.Add(Ean("ab12", 2));
            file.Add(Ean("123", -3));
            // Four Adds leave index_dernier_lu on the zero-based index of the last record written:
            // 3.
            Assert.Equal(3, file.index_dernier_lu);

            file.Get(2);
            ((GFRecordEan)file.dernier_lu).Qte = 7;
            // Put rewrites record 2, the one Get just read, so the later Next reads Q7 instead of
            // Q2.
            file.Put();
            file.Set(0);
            file.Next();
            // Both store numbers are padded to three digits: 5 gives D005 and 999 gives C999.
            Assert.Equal("D005C999", Assert.IsType<GFRecordCoupleMag>(file.dernier_lu).ToString());
            file.Next();
            file.Next();
            // "ab12" comes back upper-cased and padded with spaces to 13 characters, then Q and
            // the quantity.
            Assert.Equal("AB12         Q7", Assert.IsType<GFRecordEan>(file.dernier_lu).ToString());
            // Set(0) and three Nexts have read records 0 to 2, and Current_Pos is one past the
            // last record read.
            Assert.Equal(3, file.Current_Pos);

            file.Get(1);
            // Delete removes record 1 and moves the later ones down, so "AB12" is now at 1 and the
            // -3 record at 2.
            file.Delete();
            Assert.Equal(3, file.Records());
            file.Get(1);
            Assert.Equal("AB12", ((GFRecordEan)file.dernier_lu).Ean);
            file.Get(2);
            Assert.Equal(-3, ((GFRecordEan)file.dernier_lu).Qte);

            // Trailing bytes that make no whole record are not counted, so Records stays 3.
            File.AppendAllText(path, "partial");
            Assert.Equal(3, file.Records());
            file.Truncate(1);
            Assert.Equal(1, file.Records());
        }

        [Fact]
        public void Reading_outside_the_file_throws_record_not_found()
        {
            GestFile file = new GestFile(path);
            file.Add(Ean("123", 1));
            // Get refuses both an index equal to the count and a negative index.
            Assert.Throws<GFRecordNotFoundException>(() => file.Get(1));
            Assert.Throws<GFRecordNotFoundException>(() => file.Get(-1));
            file.Set(0);
            file.Next();
            // After Set(0), one Next and one Previous still read a record; the second call in the
            // same direction throws.
            Assert.Throws<GFRecordNotFoundException>(() => file.Next());
            file.Set(0);
            file.Previous();
            Assert.Throws<GFRecordNotFoundException>(() => file.Previous());
        }

        [Fact]
        public void Ean_check_digit_is_computed_on_the_padded_code()
        {
            // The key ignores the 13th digit: "400638133393" weighted 1,3,1,3… gives 1. For "130",
            // padded to "0000000000130", the sum is 1×1 + 3×3 = 10, so the key is 0.
            Assert.Equal(1, GFRecordEan.ComputeEanKey("4006381333930"));
            Assert.Equal(0, GFRecordEan.ComputeEanKey("130"));
            Assert.True(GFRecordEan.CheckKey("4006381333931"));
            Assert.False(GFRecordEan.CheckKey("4006381333932"));
            Assert.Equal("0000000000123", GFRecordEan.GetFormattedEan("123"));
            // "123" pads to "0000000000123": 1×1 + 2×3 = 7, so the key is 3, matching its last
            // digit.
            Assert.True(GFRecordEan.CheckKey("123"));
            // A code with letters is padded on the right with spaces instead of on the left with
            // zeros, and it fails the check.
            Assert.Equal("AB12         ", GFRecordEan.GetFormattedEan("AB12"));
            Assert.False(GFRecordEan.CheckKey("AB12"));
        }

        [Fact]
        public void Values_that_do_not_fit_a_record_are_refused()
        {
            GFRecordEan record = new GFRecordEan();
            record.Ean = "1234567890123";
            // A 14-character code is refused and the previous value is kept.
            Assert.ThrowsAny<Exception>(() => record.Ean = "12345678901234");
            Assert.Equal("1234567890123", record.Ean);
            Assert.ThrowsAny<Exception>(() => record.Qte = short.MinValue);
            GFRecordCoupleMag pair = new GFRecordCoupleMag();
            // 999 fits a store number, but 1000 and -1 do not.
            Assert.ThrowsAny<Exception>(() => pair.MagDeb = 1000);
            Assert.ThrowsAny<Exception>(() => pair.MagCred = -1);
        }

        public void Dispose()
        {
            File.Delete(path);
        }
    }
}
