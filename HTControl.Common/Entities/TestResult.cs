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
        public DateTime Date { get; set; }

        public List<DataResult> DataResults { get; set; }

        public List<PWMResult> PWMResults { get; set; }

        public void SaveToXML(string path)
        {
            using (var stream = File.Create(path))
            {
                new XmlSerializer(typeof(TestResult)).Serialize(stream, this);
            }
        }

        public void SaveToZip(string path)
        {
            using (var zip = new ZipArchive(File.Create(path), ZipArchiveMode.Create))
            using (var stream = zip.CreateEntry(Path.ChangeExtension(Path.GetFileName(path), ".rslt")).Open())
            {
                new XmlSerializer(typeof(TestResult)).Serialize(stream, this);
            }
        }
    }
}
