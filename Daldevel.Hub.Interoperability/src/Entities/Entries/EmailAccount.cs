/*
 * Converts an email account entry to and from Hub's AssetEntry form. The AssetEntry constructor
 * walks the flat property list and fills one typed property per known key, and ToAsset rebuilds
 * that list from the same keys. A key renamed on one side must be renamed on the other, or the
 * value is lost on the next read. Strings, booleans and integers are read from the matching typed
 * value list of each property. The three passwords are written as ConcealedString but read back
 * from StringValues like plain strings.
 */
using System.Linq;
using System.Reflection;
using Daldevel.Hub.Interoperability.Attributes;
using Daldevel.Hub.Interoperability.Common;

namespace Daldevel.Hub.Interoperability.Entities.Entries
{
    [EntryDefinitionKey(EntryDefinitionKey = "!EmailAccount")]
    public class EmailAccount : HubEntry
    {
        #region Constructor

        public EmailAccount()
        {
            // Only the parameterless constructor sets EntryDefinitionKey in this class, taking it
            // from the attribute on the runtime type; the other two constructors do not set it
            // here.
            EntryDefinitionKey = GetType().GetCustomAttribute<EntryDefinitionKeyAttribute>().EntryDefinitionKey;
        }

        /// <summary>
        ///     Create a new Entry from an AssetEntrySummary received from Hub.
        /// </summary>
        /// <param name="assetEntrySummary"></param>
        public EmailAccount(AssetEntrySummary assetEntrySummary) : base(assetEntrySummary)
        {
        }

        /// <summary>
        ///     Create a new Entry from an AssetEntry received from Hub.
        /// </summary>
        /// <param name="assetEntry"></param>
        public EmailAccount(AssetEntry assetEntry) : base(assetEntry)
        {
            // An unrecognised key is skipped, and the walk goes on. A matched key with an empty value
            // list throws from First().
            assetEntry.Properties.All(p =>
            {
                // Each property is matched by its exact key, and a repeated key overwrites the
                // earlier value: two "!POP3Port" entries with 110 then 995 leave POP3Port at 995.
                switch (p.PropertyDefinitionKey)
                {
                    case "!AccountName":
                        // Each case takes only the first value of its list; any further values are
                        // ignored.
                        AccountName = p.StringValues.First();
                        break;
                    case "!EmailAddress":
                        EmailAddress = p.StringValues.First();
                        break;
                    case "!SMIME":
                        SMIME = p.BooleanValues.First();
                        break;
                    case "!POP3HostName":
                        POP3HostName = p.StringValues.First();
                        break;
                    case "!POP3Port":
                        // Ports and Auth codes are held as long and written back as
                        // AssetPropertyType.Integer.
                        POP3Port = p.IntegerValues.First();
                        break;
                    case "!POP3Username":
                        POP3Username = p.StringValues.First();
                        break;
                    case "!POP3Password":
                        POP3Password = p.StringValues.First();
                        break;
                    case "!POP3SSL3":
                        POP3SSL3 = p.BooleanValues.First();
                        break;
                    case "!POP3Auth":
                        POP3Auth = p.IntegerValues.First();
                        break;
                    case "!IMAPHostName":
                        IMAPHostName = p.StringValues.First();
                        break;
                    case "!IMAPPort":
                        IMAPPort = p.IntegerValues.First();
                        break;
                    case "!IMAPUsername":
                        IMAPUsername = p.StringValues.First();
                        break;
                    case "!IMAPPassword":
                        IMAPPassword = p.StringValues.First();
                        break;
                    case "!IMAPSSL3":
                        IMAPSSL3 = p.BooleanValues.First();
                        break;
                    case "!IMAPAuth":
                        IMAPAuth = p.IntegerValues.First();
                        break;
                    case "!SMTPHostName":
                        SMTPHostName = p.StringValues.First();
                        break;
                    // The key keeps the triple P of the property name; changing it here without
                    // changing ToAsset would drop the SMTP port on the next read.
                    case "!SMTPPPort":
                        SMTPPPort = p.IntegerValues.First();
                        break;
                    case "!SMTPUsername":
                        SMTPUsername = p.StringValues.First();
                        break;
                    case "!SMTPPassword":
                        SMTPPassword = p.StringValues.First();
                        break;
                    case "!SMTPSSL3":
                        SMTPSSL3 = p.BooleanValues.First();
                        break;
                    case "!SMTPAuth":
                        SMTPAuth = p.IntegerValues.First();
                        break;
                    case "!SMTPReqAuth":
                        SMTPReqAuth = p.BooleanValues.First();
                        break;
                    case "!SMTPSameSetting":
                        SMTPSameSetting = p.BooleanValues.First();
                        break;
                    default:
                        break;
                }
                // The lambda always returns true, so All never stops early and every property is
                // visited; the Boolean result of All is discarded.
                return true;
            });
        }

        #endregion

        #region Properties

        /// <summary>
        /// Properties not present in the received AssetEntry keep their CLR defaults: null strings,
        /// false flags and zero ports.
        /// </summary>
        public string AccountName { get; set; }
        public string EmailAddress { get; set; }
        public bool SMIME { get; set; }

        /// <summary>
        /// No code in this class reads SMTPSameSetting or SMTPReqAuth to change other values; they
        /// are carried as plain flags.
        /// </summary>
        public string POP3HostName { get; set; }
        public long POP3Port { get; set; }
        public string POP3Username { get; set; }
        public string POP3Password { get; set; }
        public bool POP3SSL3 { get; set; }
        public long POP3Auth { get; set; }

        public string IMAPHostName { get; set; }
        public long IMAPPort { get; set; }
        public string IMAPUsername { get; set; }
        public string IMAPPassword { get; set; }
        public bool IMAPSSL3 { get; set; }
        public long IMAPAuth { get; set; }

        public string SMTPHostName { get; set; }
        public long SMTPPPort { get; set; }
        public string SMTPUsername { get; set; }
        public string SMTPPassword { get; set; }
        public bool SMTPSSL3 { get; set; }
        public long SMTPAuth { get; set; }
        public bool SMTPReqAuth { get; set; }
        public bool SMTPSameSetting { get; set; }

        #endregion

        /// <summary>
        /// Builds the outgoing entry from base.ToAsset, then replaces its Description and its whole
        /// Properties list.
        /// </summary>
        public override AssetEntry ToAsset()
        {
            var assetEntry = base.ToAsset();
            // The email address becomes the entry's Description, overwriting whatever base.ToAsset
            // put there.
            assetEntry.Description = EmailAddress;

            // All 23 keys are written every time, including null strings and false or zero values,
            // so a property missing on read comes back on write with its default.
            AssetProperty[] properties =
            {
                new AssetProperty("!AccountName", AssetPropertyType.String, AccountName),
                new AssetProperty("!EmailAddress", AssetPropertyType.String, EmailAddress),
                new AssetProperty("!SMIME", AssetPropertyType.Boolean, SMIME),
                new AssetProperty("!POP3HostName", AssetPropertyType.String, POP3HostName),
                new AssetProperty("!POP3Port", AssetPropertyType.Integer, POP3Port),
                new AssetProperty("!POP3Username", AssetPropertyType.String, POP3Username),
                new AssetProperty("!POP3Password", AssetPropertyType.ConcealedString, POP3Password),
                new AssetProperty("!POP3SSL3", AssetPropertyType.Boolean, POP3SSL3),
                new AssetProperty("!POP3Auth", AssetPropertyType.Integer, POP3Auth),
                new AssetProperty("!IMAPHostName", AssetPropertyType.String, IMAPHostName),
                new AssetProperty("!IMAPPort", AssetPropertyType.Integer, IMAPPort),
                new AssetProperty("!IMAPUsername", AssetPropertyType.String, IMAPUsername),
                new AssetProperty("!IMAPPassword", AssetPropertyType.ConcealedString, IMAPPassword),
                new AssetProperty("!IMAPSSL3", AssetPropertyType.Boolean, IMAPSSL3),
                new AssetProperty("!IMAPAuth", AssetPropertyType.Integer, IMAPAuth),
                new AssetProperty("!SMTPHostName", AssetPropertyType.String, SMTPHostName),
                new AssetProperty("!SMTPPPort", AssetPropertyType.Integer, SMTPPPort),
                new AssetProperty("!SMTPUsername", AssetPropertyType.String, SMTPUsername),
                new AssetProperty("!SMTPPassword", AssetPropertyType.ConcealedString, SMTPPassword),
                new AssetProperty("!SMTPSSL3", AssetPropertyType.Boolean, SMTPSSL3),
                new AssetProperty("!SMTPAuth", AssetPropertyType.Integer, SMTPAuth),
                new AssetProperty("!SMTPReqAuth", AssetPropertyType.Boolean, SMTPReqAuth),
                new AssetProperty("!SMTPSameSetting", AssetPropertyType.Boolean, SMTPSameSetting),
            };

            // ToArray on an existing array yields a new array, so the property list handed to the
            // entry is separate from the local one.
            assetEntry.Properties = properties.ToArray();

            return assetEntry;
        }
    }
}
