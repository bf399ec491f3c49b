namespace SollaRo.Razl.Domain
{
    /// <summary>
    /// The licence key and its owner as the licence dialog reads and writes them.
    /// </summary>
    public interface IRazlLicenseInfoStore
    {
        string LicenseKey { get; set; }
        string ProductOwner { get; set; }
    }
}
