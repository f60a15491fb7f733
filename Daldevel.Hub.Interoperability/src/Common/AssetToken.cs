using System;

namespace Daldevel.Hub.Interoperability.Common
{
    public class AssetToken
    {
        public Guid ID { get; set; }

        public ServerLoginResult LoginResult { get; set; }

        public AssetRepository[] Repositories { get; set; }
    }
}
