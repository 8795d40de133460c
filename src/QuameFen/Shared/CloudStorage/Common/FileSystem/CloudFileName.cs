using System;
using System.Globalization;
using System.Text;
using QuameFen.Shared.CloudStorage.Common.Diagnostics;

namespace QuameFen.Shared.CloudStorage.Common.FileSystem
{
    /// <summary>
    /// The name of a file kept in cloud storage. All its facts are in the name itself:
    /// type, then one "_" field per value that is set, each with a one-letter tag, then ".jpg".
    /// Example: VEHICLE_C12_S3456_J789_D20240131-142501123.jpg. The remote folder is derived
    /// from the same facts, so a name parsed back from a file or a path gives the same
    /// remote path as the name it was built from.
    /// </summary>
    public class CloudFileName
    {
        #region Types

        public enum CloudFileNameTypeEnum
        {
            /// <summary>
            /// Unknown is 0: a name that could not be parsed.
            /// </summary>
            Unknown,
            Job,
            Storage,
            VEHICLE,
            VehicleViolation,
            ItemPicture,
            SignatureJpeg,
            Violation,
            Document
        }

        #endregion

        #region Constants

        protected const string EXTENSION = ".jpg";
        protected const string DATE_FORMAT = "yyyyMMdd-HHmmssfff";

        protected const char TAG_COMPANY = 'C';
        protected const char TAG_SESSION = 'S';
        protected const char TAG_MASTER_JOB = 'M';
        protected const char TAG_JOB = 'J';
        protected const char TAG_DATE = 'D';
        protected const char TAG_SEQUENCE = 'N';
        protected const char TAG_ABBREVIATION = 'A';
        protected const char TAG_VIOLATION = 'V';
        protected const char TAG_TEMPORARY = 'T';

        #endregion

        #region Properties (Public)

        public CloudFileNameTypeEnum FileType { get; protected set; }
        public string CompanyId { get; protected set; } = "";
        public string SessionId { get; protected set; } = "";
        public string MasterJobId { get; protected set; } = "";
        public string JobId { get; protected set; } = "";
        public DateTime CreateDate { get; protected set; }
        public string Sequence { get; protected set; } = "";
        public string Abbreviation { get; protected set; } = "";
        public string ViolationId { get; protected set; } = "";
        public string TemporaryId { get; protected set; } = "";

        /// <summary>
        /// The bare file name (no folder), e.g. "VEHICLE_C12_S3456_D20240131-142501123.jpg".
        /// </summary>
        public string FileName
        {
            get { return BuildFileName(); }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Builds a name from its parts. Null parts are taken as "".
        /// </summary>
        public CloudFileName(CloudFileNameTypeEnum eFileType, string sCompanyId, string sSessionId, string sMasterJobId,
            string sJobId, DateTime dCreateDate, string sSequence, string sAbbreviation, string sViolationId,
            string sTemporaryId)
        {
            FileType = eFileType;
            CompanyId = Clean(sCompanyId);
            SessionId = Clean(sSessionId);
            MasterJobId = Clean(sMasterJobId);
            JobId = Clean(sJobId);
            // Kept to the millisecond, the precision of the name
            CreateDate = new DateTime(dCreateDate.Ticks - (dCreateDate.Ticks % TimeSpan.TicksPerMillisecond), dCreateDate.Kind);
            Sequence = Clean(sSequence);
            Abbreviation = Clean(sAbbreviation);
            ViolationId = Clean(sViolationId);
            TemporaryId = Clean(sTemporaryId);
        }

        /// <summary>
        /// Parses a file name, a local file path, a remote path or a thumbnail path back into its
        /// parts. Only the last path segment is read; a query such as "?dl=1" is ignored. A name that
        /// does not follow the scheme gives FileType Unknown (see isValid).
        /// </summary>
        public CloudFileName(string sFileNameOrPath)
        {
            FileType = CloudFileNameTypeEnum.Unknown;
            Parse(sFileNameOrPath ?? "");
        }

        #endregion

        #region Methods (Public)

        public bool isValid()
        {
            return (FileType != CloudFileNameTypeEnum.Unknown) && (CreateDate != DateTime.MinValue);
        }

        /// <summary>
        /// The remote folder, with a leading and a trailing "/": "/{company}/Jobs/{job}/" when a job is
        /// set, else "/{company}/Violations/{violation}/", else "/{company}/Temporary/{temporary}/",
        /// else "/{company}/Sessions/{session}/".
        /// </summary>
        public string getRemotePath()
        {
            var sCompany = (CompanyId.Length > 0) ? CompanyId : "0";

            if (JobId.Length > 0)
            {
                return "/" + sCompany + "/Jobs/" + JobId + "/";
            }

            if (ViolationId.Length > 0)
            {
                return "/" + sCompany + "/Violations/" + ViolationId + "/";
            }

            if (TemporaryId.Length > 0)
            {
                return "/" + sCompany + "/Temporary/" + TemporaryId + "/";
            }

            return "/" + sCompany + "/Sessions/" + ((SessionId.Length > 0) ? SessionId : "0") + "/";
        }

        public string getFilename()
        {
            return BuildFileName();
        }

        public DateTime getDate()
        {
            return CreateDate;
        }

        public CloudFileNameTypeEnum getFiletype()
        {
            return FileType;
        }

        public string getSessionId()
        {
            return SessionId;
        }

        public string getViolationId()
        {
            return ViolationId;
        }

        public override string ToString()
        {
            return BuildFileName();
        }

        #endregion

        #region Methods (Protected)

        /// <summary>
        /// Field values may not hold the separators of the name, so "_", "/", "\" and "." are dropped.
        /// </summary>
        protected static string Clean(string sValue)
        {
            if (sValue == null)
            {
                return "";
            }

            var oBuilder = new StringBuilder();
            foreach (var c in sValue.Trim())
            {
                if ((c != '_') && (c != '/') && (c != '\\') && (c != '.') && (c != '?'))
                {
                    oBuilder.Append(c);
                }
            }

            return oBuilder.ToString();
        }

        protected string BuildFileName()
        {
            var oBuilder = new StringBuilder();

            oBuilder.Append(FileType.ToString());
            AppendField(oBuilder, TAG_COMPANY, CompanyId);
            AppendField(oBuilder, TAG_SESSION, SessionId);
            AppendField(oBuilder, TAG_MASTER_JOB, MasterJobId);
            AppendField(oBuilder, TAG_JOB, JobId);
            AppendField(oBuilder, TAG_DATE, CreateDate.ToString(DATE_FORMAT, CultureInfo.InvariantCulture));
            AppendField(oBuilder, TAG_SEQUENCE, Sequence);
            AppendField(oBuilder, TAG_ABBREVIATION, Abbreviation);
            AppendField(oBuilder, TAG_VIOLATION, ViolationId);
            AppendField(oBuilder, TAG_TEMPORARY, TemporaryId);
            oBuilder.Append(EXTENSION);

            return oBuilder.ToString();
        }

        protected static void AppendField(StringBuilder oBuilder, char cTag, string sValue)
        {
            if (!string.IsNullOrEmpty(sValue))
            {
                oBuilder.Append('_').Append(cTag).Append(sValue);
            }
        }

        protected void Parse(string sFileNameOrPath)
        {
            var sName = sFileNameOrPath;

            // Drop a query ("?dl=1"), then any folders
            var iQuery = sName.IndexOf('?');
            if (iQuery >= 0)
            {
                sName = sName.Substring(0, iQuery);
            }

            var iSlash = sName.LastIndexOfAny(new[] { '/', '\\' });
            if (iSlash >= 0)
            {
                sName = sName.Substring(iSlash + 1);
            }

            // Drop the extension
            var iDot = sName.IndexOf('.');
            if (iDot >= 0)
            {
                sName = sName.Substring(0, iDot);
            }

            var sParts = sName.Split('_');
            CloudFileNameTypeEnum eFileType;
            if ((sParts.Length < 2) || !Enum.TryParse(sParts[0], true, out eFileType) ||
                !Enum.IsDefined(typeof(CloudFileNameTypeEnum), eFileType) || int.TryParse(sParts[0], out _))
            {
                Logger.Trace("[CloudFileName:Parse] Not a cloud file name: " + sFileNameOrPath);
                return;
            }

            for (var i = 1; i < sParts.Length; i++)
            {
                if (sParts[i].Length < 1)
                {
                    continue;
                }

                var sValue = sParts[i].Substring(1);
                switch (sParts[i][0])
                {
                    case TAG_COMPANY:
                        CompanyId = sValue;
                        break;
                    case TAG_SESSION:
                        SessionId = sValue;
                        break;
                    case TAG_MASTER_JOB:
                        MasterJobId = sValue;
                        break;
                    case TAG_JOB:
                        JobId = sValue;
                        break;
                    case TAG_DATE:
                        DateTime dDate;
                        if (DateTime.TryParseExact(sValue, DATE_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out dDate))
                        {
                            CreateDate = dDate;
                        }
                        break;
                    case TAG_SEQUENCE:
                        Sequence = sValue;
                        break;
                    case TAG_ABBREVIATION:
                        Abbreviation = sValue;
                        break;
                    case TAG_VIOLATION:
                        ViolationId = sValue;
                        break;
                    case TAG_TEMPORARY:
                        TemporaryId = sValue;
                        break;
                }
            }

            // Without its date a name is not valid
            FileType = (CreateDate != DateTime.MinValue) ? eFileType : CloudFileNameTypeEnum.Unknown;
        }

        #endregion
    }
}
