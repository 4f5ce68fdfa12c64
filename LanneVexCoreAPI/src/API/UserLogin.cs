/*
 * Request and response shapes for the login and voucher list calls; the login response derives
 * from DTOBase, so errors the server reported come back in ErrorContainer.
 */
using LanneVex.Core.API;

namespace LanneVex.API
{
    public class UserLoginRequest
    {
        public string Login { get; set; }
        public string Password { get; set; }
    }

    public class UserLoginResponse : DTOBase
    {
        public string Login { get; set; }
        public string AccountNumber { get; set; }
        public string AccountKey { get; set; }
        public string SecretKey { get; set; }
        public string AvailableFunds { get; set; }
        public int UserTeamCount { get; set; }
    }

    public class VoucherListRequest
    {
        public string AccountKey { get; set; }
        public string SecretKey { get; set; }
    }
}
