using System;
using System.Linq;
using System.Text;
using Daldevel.Hub.Interoperability.Api;
using Daldevel.Hub.Interoperability.Entities.Entries;
using Daldevel.Utils;
using Xunit;

namespace Security.Tests.Hub
{
    public class RestClientTests
    {
        [Fact]
        public void EncryptsAndDecryptsWithItsSessionKeyAndRefusesWithoutOne()
        {
            var key = Enumerable.Range(0, 32).Select(i => (byte)i).ToArray();
            var client = new RestClient("http://127.0.0.1:1/api/", key, "token");
            var plain = Encoding.UTF8.GetBytes("master key");

            var cipher = client.Encrypt(plain);
            Assert.NotEqual(plain, cipher);
            Assert.Equal(plain, EncryptionUtils.AesWithIVDecrypt(cipher, key));
            Assert.Equal(plain, client.Decrypt(EncryptionUtils.AesWithIVEncrypt(plain, key)));

            // As the folder API sends an entry: a copy with its secret parts encrypted.
            var asset = new Telnet { Host = "box", ProxyPassword = "proxy secret", Credential = { Password = "secret" } }.ToAsset();
            var sent = asset.CloneForSerialization(false);
            sent.Encrypt(client);
            Assert.Equal("secret", asset.Credentials.Password);
            Assert.Equal("proxy secret", asset.Properties.Single(p => p.PropertyDefinitionKey == "!ProxyPwd").StringValues[0]);
            Assert.NotEqual("secret", sent.Credentials.Password);
            Assert.NotEqual("proxy secret", sent.Properties.Single(p => p.PropertyDefinitionKey == "!ProxyPwd").StringValues[0]);
            Assert.Equal("box", sent.Properties.Single(p => p.PropertyDefinitionKey == "!Host").StringValues[0]);
            sent.Decrypt(client);
            Assert.Equal("secret", sent.Credentials.Password);
            Assert.Equal("proxy secret", sent.Properties.Single(p => p.PropertyDefinitionKey == "!ProxyPwd").StringValues[0]);

            var keyless = new RestClient("http://127.0.0.1:1/api/", null, "token");
            Assert.Throws<InvalidOperationException>(() => keyless.Encrypt(plain));
            Assert.Throws<InvalidOperationException>(() => keyless.Decrypt(cipher));
            Assert.Throws<InvalidOperationException>(() => asset.CloneForSerialization(false).Encrypt(keyless));
        }
    }
}
