/*
 * Shows the time stamp stored in the running assembly's file header as its build date. When the
 * page loads, GetBuildDateTime opens the assembly file, scans for the PE signature, reads the COFF
 * file header that follows it, and turns the 4-byte time stamp into local time for the text block.
 * The OK button puts DialogResult.OK in ResultValue for the caller and closes the hosting window.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace SF4D.Pages
{
    public partial class P9005BuildDate : Page
    {
        public P9005BuildDate()
        {
            InitializeComponent();
        }

        public System.Windows.Forms.DialogResult ResultValue { get; set; }

        /// <summary>
        /// Returns the COFF TimeDateStamp of the file at asmPath, read as seconds after 1970-01-01
        /// UTC and converted to local time.
        /// </summary>
        private DateTime GetBuildDateTime(string asmPath)
        {
            const string PeHeader = "PE\0\0";

            using (var fs = new FileStream(asmPath, FileMode.Open, FileAccess.Read))
            using (var br = new BinaryReader(fs))
            {
                var peHeader = Encoding.ASCII.GetBytes(PeHeader);
                // look for PE\0\0
                var bytesToCheck = new List<byte>();
                // Keeps a sliding window of the last four bytes read. If the signature never
                // appears, ReadByte throws EndOfStreamException at the end of the file.
                while (true)
                {
                    bytesToCheck.Add(br.ReadByte());

                    if (bytesToCheck.Count < peHeader.Length)
                    {
                        continue;
                    }

                    // remove until sizes are equal
                    while (peHeader.Length < bytesToCheck.Count)
                    {
                        bytesToCheck.RemoveAt(0);
                    }

                    var bytesAreEqual = true;

                    for (var i = 0; i < peHeader.Length; i++)
                    {
                        if (peHeader[i] != bytesToCheck[i])
                        {
                            bytesAreEqual = false;
                            break;
                        }
                    }

                    if (bytesAreEqual)
                    {
                        break;
                    }
                }

                // The reader now sits just past the signature, so these reads follow the COFF
                // header's field order and sizes. Only TimeDateStamp is used.
                var pe = new
                {
                    Machine = br.ReadBytes(2),
                    NumberOfSections = br.ReadBytes(2),
                    TimeDateStamp = br.ReadBytes(4),
                    PointerToSymbolTable = br.ReadBytes(4),
                    NumberOfSymbols = br.ReadBytes(4),
                    SizeOfOptionalHeader = br.ReadBytes(2),
                    Characteristics = br.ReadBytes(2),
                };

                // BitConverter reads the bytes in the machine's byte order. For example, a stamp
                // of 86400 gives 1970-01-02 00:00 UTC before the shift to local time.
                var secondsSince1970 = BitConverter.ToInt32(pe.TimeDateStamp, 0);
                var dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                dt = dt.AddSeconds(secondsSince1970);
                dt = dt.ToLocalTime();

                return dt;
            }
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            var dt = GetBuildDateTime(Assembly.GetExecutingAssembly().Location);
            text.Text = string.Format("Build Date {0}", dt);
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            ResultValue = System.Windows.Forms.DialogResult.OK;
            Window.GetWindow(this).Close();
        }
    }
}
