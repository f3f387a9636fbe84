using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Xml;
using System.Xml.Serialization;

namespace HTControl.Common.Entities
{
    /// <summary>
    /// Reads profiles and recorded results from their files.
    /// </summary>
    public static class Configuration
    {
        /// <summary>
        /// Reads the XML of a GearBoxProfile; null when the file holds another document.
        /// </summary>
        public static GearBoxProfile OpenProfile(string path)
        {
            var serializer = new XmlSerializer(typeof(GearBoxProfile));
            using (var reader = XmlReader.Create(path))
            {
                return serializer.CanDeserialize(reader) ? (GearBoxProfile)serializer.Deserialize(reader) : null;
            }
        }

        /// <summary>
        /// Picks the reader by the extension: .rslt is the XML, .rslz a zip holding it, .rslb the
        /// binary layout. Any other extension gives null.
        /// </summary>
        public static TestResult OpenFileResult(string path)
        {
            switch (Path.GetExtension(path).ToLowerInvariant())
            {
                case ".rslt":
                    using (var stream = File.OpenRead(path))
                    {
                        return (TestResult)TestResult.XmlFormat.Deserialize(stream);
                    }
                case ".rslz":
                    using (var zip = ZipFile.OpenRead(path))
                    using (var stream = zip.Entries[0].Open())
                    {
                        return (TestResult)TestResult.XmlFormat.Deserialize(stream);
                    }
                case ".rslb":
                    using (var reader = new BinaryReader(File.OpenRead(path)))
                    {
                        var result = new TestResult() { Date = new DateTime(reader.ReadInt64()) };
                        result.DataResults = ReadSeries(reader, index => new DataResult(index));
                        result.PWMResults = ReadSeries(reader, index => new PWMResult(index));
                        return result;
                    }
                default:
                    return null;
            }
        }

        /// <summary>
        /// Little-endian: a series count, then per series its index, its point count and per point
        /// the time (Int64, ms) and the value (Double).
        /// </summary>
        static List<T> ReadSeries<T>(BinaryReader reader, Func<int, T> create) where T : DataResult
        {
            var series = new List<T>();
            for (int count = reader.ReadInt32(); count > 0; count--)
            {
                T item = create(reader.ReadInt32());
                for (int points = reader.ReadInt32(); points > 0; points--)
                    item.Result.Add(new DataPoint() { Time = reader.ReadInt64(), Value = reader.ReadDouble() });
                series.Add(item);
            }
            return series;
        }
    }
}
