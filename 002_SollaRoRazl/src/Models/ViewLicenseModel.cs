/*
 * Exposes license owner, key and version as managed values on a DependentBindingObject, and keeps
 * Cancelled as a plain flag.
 */
namespace SollaRo.Razl.Models
{
    public class ViewLicenseModel : Support.DependentBindingObject
    {
        public string ProductOwner
        {
            get { return GetManagedValue<string>("ProductOwner"); }
            set { SetManagedValue("ProductOwner", value); }
        }

        public string LicenseKey
        {
            get { return GetManagedValue<string>("LicenseKey"); }
            set { SetManagedValue("LicenseKey", value); }
        }

        public string Version
        {
            get { return GetManagedValue<string>("Version"); }
            set { SetManagedValue("Version", value); }
        }

        /// <summary>
        /// A plain auto-property, so unlike the values above it is not held in the managed store.
        /// </summary>
        public bool Cancelled { get; set; }
    }
}
