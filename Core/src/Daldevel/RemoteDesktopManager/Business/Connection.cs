using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// An entry of a data source: a session, a group, a data entry, a credential, a document, ...
    /// The data source stores it as its XML.
    /// </summary>
    public class Connection
    {
        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(Connection));

        public Guid ID { get; set; } = Guid.NewGuid();

        public string Name { get; set; }

        /// <summary>
        /// The path of the group holding the entry, its levels separated by a backslash.
        /// </summary>
        public string Group { get; set; }

        public ConnectionType ConnectionType { get; set; }

        public string ConnectionSubType { get; set; }

        public string Host { get; set; }

        public string[] AlternateHostList { get; set; }

        /// <summary>
        /// Opens the session on the console of the host.
        /// </summary>
        public bool Console { get; set; }

        public ConnectionDisplayMode DisplayMode { get; set; }

        /// <summary>
        /// The transport of the session type.
        /// </summary>
        public int SubMode { get; set; }

        /// <summary>
        /// The entry is in the user's private vault.
        /// </summary>
        public bool IsPrivate { get; set; }

        /// <summary>
        /// The entry that holds this one as a child; empty for a top entry.
        /// </summary>
        public Guid ParentID { get; set; }

        [XmlIgnore]
        public bool IsChild
        {
            get { return this.ParentID != Guid.Empty; }
        }

        /// <summary>
        /// The entries whose parent this is, filled when the data source loads.
        /// </summary>
        [XmlIgnore]
        public Connection[] Children { get; set; } = new Connection[0];

        /// <summary>
        /// The entry may be used while its data source is offline.
        /// </summary>
        public bool AllowOffline { get; set; } = true;

        public CheckOutMode CheckOutMode { get; set; }

        /// <summary>
        /// The name of the user who holds the entry checked out; null when nobody does.
        /// </summary>
        public string CheckOutUserName { get; set; }

        /// <summary>
        /// The ID of the credential entry the session takes its credentials from.
        /// </summary>
        public string CredentialConnectionID { get; set; }

        public string CredentialConnectionGroup { get; set; }

        public string PamCredentialID { get; set; }

        public string PamCredentialName { get; set; }

        /// <summary>
        /// Where the session takes its credentials from.
        /// </summary>
        public CredentialMode CredentialMode { get; set; }

        /// <summary>
        /// The credential chosen in the linked credential list, and its name.
        /// </summary>
        public string CredentialDynamicValue { get; set; }

        public string CredentialDynamicDescription { get; set; }

        /// <summary>
        /// The name of a template, whose Name stays empty.
        /// </summary>
        public string TemplateName { get; set; }

        /// <summary>
        /// The entry of the host the session goes through; empty for none.
        /// </summary>
        public Guid JumpConnectionID { get; set; }

        public ConnectionCredentials Credentials { get; set; } = new ConnectionCredentials();

        public ConnectionDataEntry DataEntry { get; set; } = new ConnectionDataEntry();

        public ConnectionDocument Document { get; set; } = new ConnectionDocument();

        public ConnectionEvents Events { get; set; } = new ConnectionEvents();

        public ConnectionGroupDetails GroupDetails { get; set; } = new ConnectionGroupDetails();

        public ConnectionMetaInformation MetaInformation { get; set; } = new ConnectionMetaInformation();

        public ConnectionSync Sync { get; set; } = new ConnectionSync();

        public ConnectionTools Tools { get; set; } = new ConnectionTools();

        public ConnectionVPN VPN { get; set; } = new ConnectionVPN();

        public static Connection FromXml(string xml)
        {
            using (var reader = new StringReader(xml))
            {
                return (Connection)serializer.Deserialize(reader);
            }
        }

        public string ToXml()
        {
            using (var writer = new StringWriter())
            {
                serializer.Serialize(writer, this);
                return writer.ToString();
            }
        }

        /// <summary>
        /// A deep copy. Without keepID the copy gets a new ID; with children the children are
        /// copied too, as children of the copy.
        /// </summary>
        public Connection Clone(bool keepID, bool withChildren)
        {
            var clone = FromXml(this.ToXml());
            if (!keepID)
            {
                clone.ID = Guid.NewGuid();
            }

            if (withChildren)
            {
                clone.Children = this.Children.Select(c =>
                {
                    var child = c.Clone(keepID, true);
                    child.ParentID = clone.ID;
                    return child;
                }).ToArray();
            }

            return clone;
        }

        public void SetUserName(string userName)
        {
            this.Credentials.UserName = userName;
        }

        public void SetDomain(string domain)
        {
            this.Credentials.Domain = domain;
        }

        public void SetPassword(string password)
        {
            this.Credentials.Password = password;
        }
    }
}
