using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Xml.Serialization;

namespace HTControl.Common.Entities
{
    /// <summary>
    /// One recorded run. Its XML is the .rslt format; a zip holding that XML is the .rslz format.
    /// </summary>
    public class TestResult
    {
        /// <summary>
        /// The .rslt format, read by Configuration and written by both Save methods.
        /// </summary>
        internal static readonly XmlSerializer XmlFormat = new XmlSerializer(typeof(TestResult));

        public DateTime Date { get; set; }

        public List<DataResult> DataResults { get; set; }

        public List<PWMResult> PWMResults { get; set; }

        public void SaveToXML(string path)
        {
            using (var stream = File.Create(path))
            {
                XmlFormat.Serialize(stream, this);
            }
        }

        public void SaveToZip(string path)
        {
            using (var zip = new ZipArchive(File.Create(path), ZipArchiveMode.Create))
            using (var stream = zip.CreateEntry(Path.ChangeExtension(Path.GetFileName(path), ".rslt")).Open())
            {
                XmlFormat.Serialize(stream, this);
            }
        }
    }
}
