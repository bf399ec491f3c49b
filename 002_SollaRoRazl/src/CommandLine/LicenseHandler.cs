/*
 * Handles the "/licensing" switch. The value "remove" deactivates the local DeployLX license and
 * then removes it, and returns true. Any other value returns false.
 */
using System.Collections.Generic;
using DeployLX.Licensing.v5;

namespace SollaRo.Razl.CommandLine
{
    public class LicenseHandler : ArgsHandler
    {
        public override string PrimarySwitch
        {
            get
            {
                return "/licensing";
            }
        }

        protected override bool Execute(Dictionary<string, string> args)
        {
            var option = args[PrimarySwitch];
            switch (option)
            {
                case "remove":
                    UnlicenseMe();
                    return true;
            }
            return false;
        }

        private void UnlicenseMe()
        {
            using (LicenseContext context = new LicenseContext(true))
            {
                try
                {
                    context.Deactivate();
                }
                finally
                {
                    // RemoveLicense sits in the finally block, so it still runs if Deactivate
                    // throws, and that exception then propagates.
                    context.RemoveLicense();
                }

            }
        }
    }
}
