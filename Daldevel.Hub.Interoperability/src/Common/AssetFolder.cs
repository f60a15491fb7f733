using System;

namespace Daldevel.Hub.Interoperability.Common
{
    public class AssetFolder
    {
        public Guid ID { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string[] SecurityRightKeys { get; set; }

        /// <summary>
        /// A folder carries no secret part, so nothing is changed.
        /// </summary>
        public void Decrypt(IDecrypter decrypter)
        {
        }
    }
}
