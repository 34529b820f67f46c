using System;
using Galvolix.Licract;
using Xunit;

namespace ORiN3.Suite.Tests.Licract
{
    /// <summary>
    /// Reading activation keys as the daemon's licence activation does: any failure to read a key
    /// refuses it.
    /// </summary>
    public class ActivationKeyTests
    {
        [Theory]
        [InlineData("")]
        [InlineData("not-an-activation-key")]
        [InlineData("QUJDREVGR0hJSktMTU5PUFFSU1RVVldYWVphYmNkZWZnaGlqa2xtbm9wcXJzdHV2d3h5ejAxMjM0NTY3ODk=")]
        public void InvalidActivationKeyIsRefused(string activationKey)
        {
            Assert.ThrowsAny<Exception>(() => ActivationKeyReader.Read(activationKey));
        }

        [Fact]
        public void DataEncryptedForAnotherMachineCannotBeRead()
        {
            // Machine-bound licence data is encrypted with "<app>:<machine id>"; only the same
            // pair opens it.
            var machineId = MachineIdCreator.Create();
            var encrypted = new LicenseEncrypter($"App:{machineId}").Encrypt("{\"licenseId\":\"L-1\"}");

            Assert.Equal("{\"licenseId\":\"L-1\"}", new LicenseEncrypter($"App:{machineId}").Decrypt(encrypted));
            Assert.ThrowsAny<Exception>(() => new LicenseEncrypter("App:another-machine").Decrypt(encrypted));
            Assert.ThrowsAny<Exception>(() => ActivatedLicenseReader.Read(encrypted, "App", "another-machine"));
            Assert.ThrowsAny<Exception>(() => DeactivationKeyReader.Read(encrypted));
        }

        [Fact]
        public void MachineIdIsStableOnThisMachine()
        {
            var first = MachineIdCreator.Create();

            Assert.False(string.IsNullOrWhiteSpace(first));
            Assert.Equal(first, MachineIdCreator.Create());
        }
    }
}
