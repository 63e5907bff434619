/*
 * Builds the dotnet nuget add source or update source arguments from a source, a name,
 * credentials, allowed authentication types and a config file. One private builder serves two
 * callers. BuildCommand writes the real password, while BuildCommandForDisplay masks it with
 * asterisks so the shown text does not contain it. The constructor leaves every string empty and
 * every auth flag off, so only the bare positional value is written until fields are set.
 */
using TelleBex.Helpers;
using System.Security;
using System.Text;

namespace TelleBex.Models.Commands.NuGetCommands
{
    class AddUpdateSourceCmd: Command
    {
        /// <summary>
        /// If true, will perform add command. Otherwise, doing an update command
        /// </summary>
        public bool IsAdding { get; set; }
        public string Name { get; set; }
        public string Source { get; set; }
        public string Username { get; set; }
        /// <summary>
        /// Turned back into plain text only while the command string is built; an empty secure
        /// string adds no --password.
        /// </summary>
        public SecureString Password { get; set; }
        public bool StorePasswordInPlainText { get; set; }

        public bool IsBasicAuthValid { get; set; }
        public bool IsNegotiateAuthValid { get; set; }
        public bool IsKerberosAuthValid { get; set; }
        public bool IsNtlmAuthValid { get; set; }
        public bool IsDigestAuthValid { get; set; }

        public string ConfigFilePath { get; set; }

        public AddUpdateSourceCmd()
        {
            IsAdding = true;
            Name = "";
            Source = "";
            Username = "";
            Password = new SecureString();
            StorePasswordInPlainText = false;
            IsBasicAuthValid = false;
            IsNegotiateAuthValid = false;
            IsKerberosAuthValid = false;
            IsNtlmAuthValid = false;
            IsDigestAuthValid = false;
        }

        private string GetCommand(bool hidePassword = false)
        {
            // Add takes the source as its positional value and the name as an option, while update
            // takes the name positionally and the source as an option. For example, adding
            // "C:\packages" named "Local" gives nuget add source "C:\packages" --name "Local".
            StringBuilder sb = new StringBuilder($"nuget {(IsAdding ? "add" : "update")} source \"{(IsAdding ? Source : Name)}\"");

            if (IsAdding)
            {
                if (!string.IsNullOrWhiteSpace(Name))
                {
                    sb.Append($" --name \"{Name}\"");
                }
            } else
            {
                if (!string.IsNullOrWhiteSpace(Source))
                {
                    sb.Append($" --source \"{Source}\"");
                }
            }

            if (!string.IsNullOrWhiteSpace(Username))
            {
                // Embedded double quotes are escaped with a backslash, so a username a"b becomes
                // "a\"b" inside the quotes.
                sb.Append($@" --username ""{Username.Replace("\"", "\\\"")}""");
            }

            string unsecurePassword = Utilities.SecureStringToString(Password);

            if (!string.IsNullOrWhiteSpace(unsecurePassword))
            {
                if (hidePassword)
                {
                    // The mask has a fixed length, so the display text does not show how long the
                    // password is.
                    sb.Append($" --password ************");
                } else
                {
                    sb.Append($@" --password ""{unsecurePassword.Replace("\"", "\\\"")}""");
                }
            }

            if (StorePasswordInPlainText)
            {
                sb.Append($" --store-password-in-clear-text");
            }

            // Chosen auth types are joined with commas in a fixed order: basic, negotiate,
            // kerberos, ntlm, digest. For example, basic plus ntlm gives
            // --valid-authentication-types basic,ntlm, and no chosen type leaves the option out.
            StringBuilder validAuthsSB = new StringBuilder("");
            if (IsBasicAuthValid)
            {
                validAuthsSB.Append($"basic");
            }
            if (IsNegotiateAuthValid)
            {
                
                // The comma is added only after an earlier type, so the list neither starts nor
                // ends with one.
                if (validAuthsSB.Length > 0)
                {
                    validAuthsSB.Append(",");
                }
                validAuthsSB.Append($"negotiate");
            }
            if (IsKerberosAuthValid)
            {
                if (validAuthsSB.Length > 0)
                {
                    validAuthsSB.Append(",");
                }
                validAuthsSB.Append($"kerberos");
            }
            if (IsNtlmAuthValid)
            {
                if (validAuthsSB.Length > 0)
                {
                    validAuthsSB.Append(",");
                }
                validAuthsSB.Append($"ntlm");
            }
            if (IsDigestAuthValid)
            {
                if (validAuthsSB.Length > 0)
                {
                    validAuthsSB.Append(",");
                }
                validAuthsSB.Append($"digest");
            }
            if (validAuthsSB.Length > 0)
            {
                sb.Append($" --valid-authentication-types {validAuthsSB}");
            }

            if (!string.IsNullOrWhiteSpace(ConfigFilePath))
            {
                sb.Append($" --configfile \"{ConfigFilePath}\"");
            }

            return sb.ToString();
        }

        public override string BuildCommand()
        {
            return GetCommand();
        }

        public override string BuildCommandForDisplay()
        {
            return GetCommand(true);
        }
    }
}
