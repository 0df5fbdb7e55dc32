/*
 * Checks what Regist reports from an empty registry key and again after values are stored under
 * the names GUD, GUL and Giapponese. The tests use the real current-user registry.
 */
using Microsoft.Win32;
using Xunit;

namespace ItakatuBello.Tests
{
    /// <summary>
    /// レジストリ（HKCU\Software\Norsaren\ItakatuBello）の確認・登録・取得
    /// </summary>
    public class RegistTests
    {
        public RegistTests()
        {
            // xUnit builds a new instance for each test, so the key tree is removed before every
            // test. Passing false means no exception is thrown when the key is already absent.
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\Norsaren\ItakatuBello", false);
        }

        [Fact]
        public void NothingIsFound_BeforeTheFirstStart()
        {
            Assert.False(Regist.IsLicenceExists());
            Assert.False(Regist.IsTimeExists());
            Assert.False(Regist.IsExists("Giapponese"));
            // A value that is missing reads back as an empty string, not as null.
            Assert.Equal("", Regist.GetRegist("APPDATA", "Giapponese"));
        }

        [Fact]
        public void StoredValues_AreFoundAndReadBack()
        {
            Regist.SetRegist("APPDATA", "GUD", "f02da459078f6fdf1a2f4093cfda4ff8");
            Regist.SetRegist("APPDATA", "GUL", "87efc51b-27cb-aec2-3ab2-970d2c6ce490");
            Regist.SetRegist("APPDATA", "Giapponese", "0");

            Assert.True(Regist.IsTimeExists());
            Assert.True(Regist.IsLicenceExists());
            Assert.True(Regist.IsExists("Giapponese"));
            Assert.Equal("0", Regist.GetRegist("APPDATA", "Giapponese"));
            Assert.Equal("87efc51b-27cb-aec2-3ab2-970d2c6ce490", Regist.GetRegist("APPDATA", "GUL"));
        }
    }
}
