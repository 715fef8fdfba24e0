using System.Linq;
using Cydanor.Business;
using Cydanor.Business.ServiceCenter.Request;
using Xunit;

namespace Cydanor.Tests
{
    /// <summary>The business repositories against the server stand-in, as the login screens call them.</summary>
    public class CampusServerTests
    {
        [Fact]
        public void LoginWalksThroughTheRepositories()
        {
            Phone.Fresh();
            ServiceHelper.ServiceUrl = "http://api.campus-service.example/api/";
            var institute = RepositoryInitiator<IInstituteRepository>.Instance.GetInstituteInfo(new InstituteRequest { Name = "GreenField-driver" }).Result.Data.Single();
            Session.Instance.SelectedInstitute = institute;
            ServiceHelper.ServiceUrl = "http://www." + institute.BaseURL + "/api";

            var users = RepositoryInitiator<IUserRepository>.Instance.ValidateUser(new ValidateUserRequest { InstanceId = institute.InstanceId, Mobile = "9876543210" }).Result.Data;
            Assert.Equal(new[] { "Asha", "Ravi" }, users.Select(u => u.FirstName));

            var otp = RepositoryInitiator<IUserRepository>.Instance.GetOTPDetails(new OTPVerificationRequest { InstituteID = institute.InstanceId.ToString(), Mobile = "9876543210", PrevOTP = "0" }).Result.Data.Single();
            Assert.EndsWith(otp, Phone.Sms);

            Session.Instance.MobileNumber = "9876543210";
            Session.Instance.Role = 1;
            var detail = RepositoryInitiator<IUserRepository>.Instance.GetUserDetail(new UserDetailRequest { UserId = users.First().UserId }).Result.Data.Single();
            Assert.Contains(detail.MenuDetails, m => m.MenuTypeID == (int)UserMenu.Homework);
        }

        [Fact]
        public void UnknownInstituteGetsTheServersMessage()
        {
            Phone.Fresh();
            ServiceHelper.ServiceUrl = "http://api.campus-service.example/api/";
            var response = RepositoryInitiator<IInstituteRepository>.Instance.GetInstituteInfo(new InstituteRequest { Name = "nowhere" }).Result;
            Assert.Equal(404, response.Status);
            Assert.Equal("Invalid institute code.", response.Message);
        }
    }
}
