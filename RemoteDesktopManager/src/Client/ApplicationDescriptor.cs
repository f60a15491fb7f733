using System;
using System.IO;

namespace Client
{
    /// <summary>
    /// What the framework needs to know of the application it runs.
    /// </summary>
    public abstract class ApplicationDescriptor
    {
        public abstract string Name { get; }

        /// <summary>
        /// The folder of the user's data for this application (log, crash events).
        /// </summary>
        public string ApplicationDataFolder
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Daldevel", this.Name); }
        }
    }
}
