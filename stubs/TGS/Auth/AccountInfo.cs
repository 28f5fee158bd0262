// Stand-in for the TGS SDK (name service / sign-in SDK): TGS.AccountInfo, the accounts FindAccount reports.
using System.Collections.Generic;

namespace TGS
{
    public class AccountInfo
    {
        public class Account
        {
            public string UserName { get; set; }
            public Login.Platform UserType { get; set; }
        }

        public List<Account> Accounts { get; } = new List<Account>();
    }
}
