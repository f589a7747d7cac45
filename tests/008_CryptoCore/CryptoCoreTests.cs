using EVRINO.Crypto_Core;

namespace EVRINO.Belsatix.Tests.CryptoCore;

public class CryptoCoreTests
{
    private const string TestKey = "0123456789abcdef0123456789abcdef";
    private const string TestIV = "fedcba9876543210";

    [Fact]
    public void Aes256_round_trip_gives_back_the_text()
    {
        var aes = new EVRINO_AES256(TestKey, TestIV);
        var bytes = aes.EncryptStringToBytes_Aes("ss://секрет@127.0.0.1:8388");
        Assert.NotEqual("ss://секрет@127.0.0.1:8388"u8.ToArray(), bytes);
        Assert.Equal("ss://секрет@127.0.0.1:8388", aes.DecryptStringFromBytes_Aes(bytes, out var bad));
        Assert.Null(bad);
    }

    [Fact]
    public void Md5_and_Sha1_match_known_digests()
    {
        Assert.Equal("900150983CD24FB0D6963F7D28E17F72", EVRINO_MD5.GetHash_ByString("abc"));
        Assert.Equal("qZk+NkcGgWq6PiVxeFDCbJzQ2J0=", EVRINO_SHA1.GetSHA1("abc"));
        var file = Path.GetTempFileName();
        File.WriteAllText(file, "abc");
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", EVRINO_MD5.GetHash_ByFilePath(file));
        File.Delete(file);
        Assert.Null(EVRINO_MD5.GetHash_ByFilePath(file));
    }

    [Fact]
    public void Md5_and_Sha1_hash_cyrillic_text_as_utf8()
    {
        Assert.Equal("608333ADC72F545078EDE3AAD71BFE74", EVRINO_MD5.GetHash_ByString("привет"));
        Assert.Equal("4kUF+U2ytd9MfCWWsHiOcg4HMCE=", EVRINO_SHA1.GetSHA1("привет"));
    }
}
