namespace Daldevel.Hub.Interoperability.Common
{
    /// <summary>
    /// An entry's own credentials, or with SourceEntry set, a link to the entry that holds them.
    /// </summary>
    public class AssetCredentials
    {
        public string Username { get; set; }

        public string Password { get; set; }

        public string Domain { get; set; }

        public PasswordQualityEstimator? PasswordQuality { get; set; }

        public AssetCredentialsSource Source { get; set; }

        public AssetEntrySummary SourceEntry { get; set; }
    }
}
