using VELMELIN.RTK.WPF.ImportExport.Interfaces;
using VELMELIN.RTK.WPF.Messages;
using System;
using System.Collections.Generic;


namespace VELMELIN.RTK.WPF.ImportExport.Models
{
    public class FileFormat : IFileFormat
    {
        public string Name { get; }
        public string FullName { get; }
        public string FileExtensions { get; }
        public bool IsChecked { get; set; }

        public bool ShowUpgradeMessage 
        { 
            get
            {
                // Derived on every read, so setting IsAvailable is enough to switch the message on
                // or off.
                return !IsAvailable;
            } 
        }
        public string UpgradeMessage { get; }

        public bool IsAvailable { get; set; }

        public FormatType Type { get; }

        /// <summary>
        /// New formats start unchecked and available; UpgradeMessage stays null and Type stays at
        /// the enum default.
        /// </summary>
        public FileFormat(string name, string fullName, string fileExtensions)
        {
            Name = name;
            FullName = fullName;
            FileExtensions = fileExtensions;
            IsChecked = false;
            IsAvailable = true;
        }

        /// <summary>
        /// Copies only name, full name and extensions; the checked state, availability, type and
        /// upgrade message of the source are not carried over.
        /// </summary>
        public FileFormat (IFileFormat format):this(format.Name, format.FullName, format.FileExtensions)
        {
        }

        public FileFormat(string name, string fullName, string fileExtensions, bool isChecked) : this(name, fullName, fileExtensions)
        {
            IsChecked = isChecked;

        }

        /// <summary>
        /// Generic constructor containing the specific information for each known format
        /// </summary>
        /// <param name="type">Specific type of format for which to build the file format</param>
        /// <param name="messageProvider">Message provider required for the upgrade messages</param>
        /// <param name="isAvailable">Indicates wether the feature is available or will show an upgrade message</param>
        public FileFormat(FormatType type, MessageProvider messageProvider, bool isAvailable = true)
        {
            // Default upgrade text; XBRL, DPL and XBRLCSV replace it below, so only VisualExcel
            // and unknown types keep this one.
            UpgradeMessage = messageProvider.GetMessageStructure("FunctionalityNotEnabled_UpgradePlusPro").Message;

            Type = type;

            // An unknown type leaves Name, FullName and FileExtensions null and IsAvailable false,
            // so it shows the upgrade message.
            switch (type)
            {
                case FormatType.XBRL:
                    Name = "XBRL (.xbrl)";
                    FullName = "eXtensible Business Reporting Language";
                    FileExtensions = "*.xbrl;*.xml";
                    UpgradeMessage = messageProvider.GetMessageStructure("FunctionalityNotEnabled_Upgrade").Message;
                    IsAvailable = isAvailable;
                    break;
                case FormatType.DPL:
                    Name = "Data Point List (.xlsx)";
                    FullName = "Data Point List";
                    FileExtensions = "*.xlsx";
                    UpgradeMessage = messageProvider.GetMessageStructure("FunctionalityNotEnabled_UpgradePro").Message;
                    IsAvailable = isAvailable;
                    break;
                case FormatType.VisualExcel:
                    Name = "Visual Excel (.xls)";
                    FullName = "Microsoft Visual Excel";
                    // The filter accepts only .xlsx even though the display name says .xls.
                    FileExtensions = "*.xlsx";
                    IsAvailable = isAvailable;
                    break;
                case FormatType.XBRLCSV:
                    Name = "XBRL Comma Separated Values (.xbr)";
                    FullName = "XBRL Comma Separated Values";
                    // Accepts both the .xbr file and a .zip, so a packaged report can be picked
                    // too.
                    FileExtensions = "*.xbr;*.zip";
                    UpgradeMessage = messageProvider.GetMessageStructure("FunctionalityNotEnabled_XbrlCsv").Message;
                    IsAvailable = isAvailable;
                    break;
                // 123 lists these for export, but no exporter writes them: they stay unavailable.
                case FormatType.Pdf:
                    Name = "PDF (.pdf)";
                    FullName = "Portable Document Format";
                    FileExtensions = "*.pdf";
                    break;
                case FormatType.Csv:
                    Name = "CSV (.csv)";
                    FullName = "Comma Separated Values";
                    FileExtensions = "*.csv";
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Creates a known file format with an initial checkbox status
        /// </summary>
        /// <param name="type">Specific type of format for which to build the file format</param>
        /// <param name="messageProvider">Message provider required for the upgrade messages</param>
        /// <param name="isChecked">Initial status of the checkbox</param>
        /// <param name="isAvailable">Indicates wether the feature is available or will show an upgrade message</param>
        public FileFormat(FormatType type, MessageProvider messageProvider, bool isChecked, bool isAvailable) : this(type, messageProvider, isAvailable)
        {
            // Runs after the chained constructor, which never sets IsChecked, so the format starts
            // in the given checkbox state.
            IsChecked = isChecked;
        }

    }
}
