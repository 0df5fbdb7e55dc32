/*
 * Repeats the decoding steps for stored keys. msAES derives a key and IV from a fixed password, a
 * GUID is turned into 16 bytes and decrypted, and the first 8 decoded characters are read as text.
 * The tests check that a date key returns today's yyyyMMdd, that one trial key decodes to a fixed
 * number, and that malformed keys are refused or read as 0.
 */
using System;
using System.Text;
using Xunit;

namespace ItakatuBello.Tests
{
    /// <summary>
    /// 試用期間とライセンスキーの復号（Window1 のコンストラクタと WindowLicence が行う手順）
    /// </summary>
    public class TrialTests
    {
        // Window1.Rand(845013987).ToString() の値。Window1 は WPF 無しでは読み込めないため値で書く
        private const string Password = "9732768";

        private static string Decode(string guid, Encoding encoding)
        {
            msAES.GenerateKeyFromPassword(Password, 128, out byte[] key, 128, out byte[] iv);
            // ToString("N") gives 32 hex digits with no hyphens, and new Guid accepts both the
            // hyphenated and the plain form as input.
            var hex = msAES.FromHexString(new Guid(guid).ToString("N"));
            return encoding.GetString(msAES.Decrypt(key, iv, hex), 0, 8);
        }

        private static int ToNumber(string decoded)
        {
            // Any decoded text that does not parse as a number becomes 0.
            return int.TryParse(decoded, out int i) ? i : 0;
        }

        [Fact]
        public void DateKey_AsTheFirstStartStoresIt_ReadsBackAsToday()
        {
            msAES.GenerateKeyFromPassword(Password, 128, out byte[] key, 128, out byte[] iv);
            // The hyphens are removed so the text matches the stored form. Decode would also
            // accept the hyphenated form.
            string stored = msAES.GetGUIDFromDate(key, iv).ToString().Replace("-", "");

            Assert.Equal(DateTime.Today.ToString("yyyyMMdd"), Decode(stored, Encoding.GetEncoding("utf-8")));
        }

        [Fact]
        public void TrialKey_ReadsAsTheTrialNumber_NotALicence()
        {
            string stored = new Guid("87EFC51B-27CB-AEC2-3AB2-970D2C6CE490").ToString();

            int number = ToNumber(Decode(stored, Encoding.GetEncoding("sjis")));

            Assert.Equal(9777773, number);
            // The test name reads this non-zero remainder as a trial key that is not a licence.
            Assert.NotEqual(0, number % 2777);
        }

        [Fact]
        public void WrongLicenceKeys_AreRefused()
        {
            Assert.Throws<FormatException>(() => msAES.FromHexString("ZZ000000000000000000000000000000"));
            Assert.Equal(0, ToNumber(Decode("00000000000000000000000000000000", Encoding.GetEncoding("sjis"))));
        }
    }
}
