namespace CyvoTor.DownloadManager
{
    /// <summary>
    /// What the downloader dialog needs to download an update.
    /// </summary>
    public class DownloadParameters
    {
        /// <summary>
        /// Gets or sets ProductLongName
        /// </summary>
        public string ProductLongName { get; set; }

        /// <summary>
        /// Gets or sets ProductShortName
        /// </summary>
        public string ProductShortName { get; set; }

        /// <summary>
        /// Gets or sets LocalFilePath, the folder the setup file is saved in
        /// </summary>
        public string LocalFilePath { get; set; }

        /// <summary>
        /// Gets or sets ProductSetupName, the setup file's name on the update server
        /// </summary>
        public string ProductSetupName { get; set; }

        /// <summary>
        /// Gets or sets Title, the window title of the downloader dialog
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// DownloadParameters constructor
        /// </summary>
        /// <param name="productLongName">Long name of the product.</param>
        /// <param name="productShortName">Short name of the product.</param>
        /// <param name="localFilePath">Folder the setup file is saved in.</param>
        /// <param name="productSetupName">Name of the setup file on the update server.</param>
        public DownloadParameters(string productLongName, string productShortName, string localFilePath,
                                  string productSetupName)
        {
            ProductLongName = productLongName;
            ProductShortName = productShortName;
            LocalFilePath = localFilePath;
            ProductSetupName = productSetupName;
        }
    }
}
