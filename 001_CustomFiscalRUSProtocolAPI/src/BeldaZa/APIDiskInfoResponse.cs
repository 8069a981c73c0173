using System;

namespace Custom.Fiscal.RUSProtocolAPI.BeldaZa
{
    /// <summary>
    /// Disk info response from server
    /// </summary>
    public class APIDiskInfoResponse : APIBaseResponse
    {
        #region Public properties

        /// <summary>
        /// Number of operator who attempts to open the disk
        /// </summary>
        public int OperatorNumber { get; set; }

        /// <summary>
        /// The total number of clusters on the disk
        /// </summary>
        public int TotalClusters { get; set; }

        /// <summary>
        /// Number of blank clusters on the disk
        /// </summary>
        public int FreeClusters { get; set; }

        /// <summary>
        /// Number of sectors per cluster
        /// </summary>
        public int SectorPerClusters { get; set; }

        /// <summary>
        /// Number of bytes per sector
        /// </summary>
        public int BytesPerSectors { get; set; }

        /// <summary>
        /// Volume in Kbytes free on the disk
        /// </summary>
        public Int64 VolumeFreeKb { get; set; }

        /// <summary>
        /// The size of the operating area for the root directory
        /// </summary>
        public int RootDirectories { get; set; }

        /// <summary>
        /// Type of file system on disk
        /// </summary>
        public int FileSystemType { get; set; }

        #endregion Public properties

        #region CTOR

        /// <summary>
        /// CTOR with error code value
        /// </summary>
        /// <param name="errorCodeValue">Error code value</param>
        public APIDiskInfoResponse(int errorCodeValue)
            : base(errorCodeValue)
        {
        }

        /// <summary>
        /// Copies only ErrorCode and ErrorDescription. A null baseResponse gives code 99 and an
        /// empty description. OperatorCode in the base stays -1, and the separate OperatorNumber
        /// property and all disk figures stay 0.
        /// </summary>
        public APIDiskInfoResponse(APIBaseResponse baseResponse)
            : base(GlobalConst.E_GENERIC_ERROR)
        {
            this.ErrorCode = (baseResponse == null ? GlobalConst.E_GENERIC_ERROR : baseResponse.ErrorCode);
            this.ErrorDescription = (baseResponse == null ? string.Empty : baseResponse.ErrorDescription);
        }
        #endregion CTOR
    }
}
