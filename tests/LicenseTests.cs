/*
 * Checks that checkLicenseFile refuses the caller address when App_Data/license.neu under the base
 * directory is missing or does not parse. The second test writes the file and deletes it in
 * finally, and the first holds only while no such file exists.
 */
using System;
using System.IO;
using MedicalManage.Interface.BLL.Service;
using Xunit;

namespace MedicalManage.Interface.Tests
{
    public class LicenseTests
    {
        [Fact]
        public void LicenceRefusedWithoutLicenceFile()
        {
            Assert.False(new BusinessService().checkLicenseFile("127.0.0.1"));
        }

        [Fact]
        public void LicenceRefusedWithUnreadableLicenceFile()
        {
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data");
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, "license.neu");
            try
            {
                File.WriteAllText(path, "not-a-licence\n");
                Assert.False(new BusinessService().checkLicenseFile("::1"));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
