namespace CyvoTor
{
    /// <summary>
    /// The update process as a product calls it.
    /// </summary>
    public interface IUpdateManager
    {
        /// <summary>
        /// Gets or sets the value which is to be used a the window title for progress dialog.
        /// </summary>
        string Title { get; set; }

        /// <summary>
        /// Sets the short name of the product, which names its PAD file on the update server.
        /// </summary>
        string ProductShortName { set; }

        /// <summary>
        /// Sets the version of the product that is installed.
        /// </summary>
        string ProductVersion { set; }

        /// <summary>
        /// Sets the long name of the product, which names its data folder and registry key.
        /// </summary>
        string ProductLongName { set; }

        /// <summary>
        /// Sets the current culture: en, es, de, fr, pt or it.
        /// </summary>
        string CurrentCulture { set; }

        /// <summary>
        /// Sets the name of the product setup file on the update server.
        /// </summary>
        string ProductSetupName { set; }

        /// <summary>
        /// Checks for an update and downloads it when a newer version is available.
        /// </summary>
        void CheckForUpdate();
    }
}
