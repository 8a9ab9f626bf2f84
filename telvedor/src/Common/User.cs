using System;
using System.Security.Principal;

namespace telvedor.Common
{
    /// <summary>
    /// A user of this machine; only the logged-on user can be checked, and is an admin when the
    /// operating system gives that account the administrator role.
    /// </summary>
    public class User
    {
        public string Name { get; }

        public User(string name)
        {
            Name = name;
        }

        public bool IsAdmin
        {
            get
            {
                if (!string.Equals(Name, Environment.UserName, StringComparison.OrdinalIgnoreCase)) return false;
                using (var identity = WindowsIdentity.GetCurrent())
                {
                    return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
                }
            }
        }
    }
}
