using Daldevel.Hub.Interoperability.Common;
using System;

namespace Daldevel.Hub.Interoperability.Entities.Entries.Property
{
    /// <summary>
    /// Credential property.
    /// </summary>
    public class PropCredential
    {
        /// <summary>
        /// Gets or sets the source identifier for the credentials.
        /// </summary>
        public Guid SourceCredentialID { get; set; }

        /// <summary>
        /// Gets or sets the username for the credentials.
        /// </summary>
        public string Username { get; set; }

        /// <summary>
        /// Gets or sets the password for the credentials.
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Gets or sets the domain for the credentials.
        /// </summary>
        public string Domain { get; set; }

        /// <summary>
        /// Gets or sets the password quality.
        /// </summary>
        public PasswordQualityEstimator? PasswordQuality { get; set; } = PasswordQualityEstimator.Block;
    }
}
