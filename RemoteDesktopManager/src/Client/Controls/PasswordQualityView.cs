using System;
using System.Linq;
using AppKit;
using Foundation;

namespace Client.Controls
{
    /// <summary>
    /// Shows how strong the bound password is.
    /// </summary>
    [Register("PasswordQualityView")]
    public class PasswordQualityView : NSView
    {
        private string password;

        public PasswordQualityView(IntPtr handle) : base(handle)
        {
        }

        [Export("initWithCoder:")]
        public PasswordQualityView(NSCoder coder) : base(coder)
        {
        }

        [Export("password")]
        public string Password
        {
            get
            {
                return this.password;
            }
            set
            {
                this.password = value;
                this.Strength = Measure(value);
            }
        }

        /// <summary>
        /// The password's strength in bits: its length times the bits of each character, drawn from
        /// the lower-case, upper-case, digit and other characters it uses.
        /// </summary>
        public int Strength { get; private set; }

        private static int Measure(string password)
        {
            if (string.IsNullOrEmpty(password))
            {
                return 0;
            }
            var pool = (password.Any(char.IsLower) ? 26 : 0)
                + (password.Any(char.IsUpper) ? 26 : 0)
                + (password.Any(char.IsDigit) ? 10 : 0)
                + (password.Any(c => !char.IsLower(c) && !char.IsUpper(c) && !char.IsDigit(c)) ? 33 : 0);
            return (int)(password.Length * Math.Log(pool, 2));
        }
    }
}
