/*
 * Exposes a WpfAppender and the log text as AutoBindingObject managed values, each stored under a
 * key that matches its property name.
 */
using SollaRo.Razl.Logging;
using SollaRo.Razl.Support;

namespace SollaRo.Razl.Models
{
    class LogConsoleModel : AutoBindingObject
    {
        public WpfAppender Logging
        {
            get { return GetManagedValue<WpfAppender>("Logging"); }
            set { SetManagedValue("Logging", value); }
        }

        public string Log
        {
            get { return GetManagedValue<string>("Log"); }
            set { SetManagedValue("Log", value); }
        }

    }
}
