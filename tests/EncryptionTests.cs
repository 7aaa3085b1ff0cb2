using System.Security.Cryptography;
using System.Text;
using PriroLin.Common;
using Xunit;

namespace PriroLin.Tests;

public class EncryptionTests
{
    [Fact]
    public void HashKeepsEveryByteOfTheDigest()
    {
        byte[] digest = SHA256.HashData(Encoding.ASCII.GetBytes("salt" + "password"));

        Assert.Equal(digest, Encoding.Latin1.GetBytes(Encryption.GenerateHash("password", "salt")));
    }
}
