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
    }
}
