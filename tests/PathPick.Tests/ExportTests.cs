/*
 * Writes three fixed lines through ListExporter in each format and reads the files back to check
 * escaping and layout. Each test instance gets its own temporary folder, created in the
 * constructor and deleted with its contents in Dispose. The lines hold a comma and quotes to
 * exercise CSV quoting, and angle brackets and an ampersand to exercise XML escaping.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Web.Script.Serialization;
using System.Xml.Linq;
using FileScanning;
using Xunit;

namespace PathPick.Tests
{
    public class ExportTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "PathPick_export_" + Guid.NewGuid().ToString("N"));
        private static readonly List<string> Lines = new List<string> { @"C:\Data\a.txt", @"C:\Data\b, ""c"".txt", @"C:\Data\d<e>&f.txt" };

        public ExportTests() => Directory.CreateDirectory(_dir);

        public void Dispose() => Directory.Delete(_dir, true);

        private string Export(ExportFormat format, string extension)
        {
            string path = Path.Combine(_dir, "list" + extension);
            ListExporter.Export(path, Lines, format);
            return path;
        }

        // Each format that OnExport offers, written and read back.
        [Fact]
        public void EachFormatExportsTheLines()
        {
            // ReadAllLines drops the CRLF that BuildText puts after every line, so the final line
            // break adds no empty element.
            Assert.Equal(Lines, File.ReadAllLines(Export(ExportFormat.Text, ".txt"), Encoding.UTF8));
            Assert.Equal(Lines.Select(l => "- `" + l + "`"), File.ReadAllLines(Export(ExportFormat.Markdown, ".md"), Encoding.UTF8));
            // Only the second line is quoted, with its inner quotes doubled; the third has no
            // comma, quote or line break and stays bare despite < and >.
            Assert.Equal(new[] { @"C:\Data\a.txt", @"""C:\Data\b, """"c"""".txt""", @"C:\Data\d<e>&f.txt" },
                File.ReadAllLines(Export(ExportFormat.Csv, ".csv"), Encoding.UTF8));

            using (var zip = ZipFile.OpenRead(Export(ExportFormat.Xlsx, ".xlsx")))
            {
                Assert.NotNull(zip.GetEntry("[Content_Types].xml"));
                Assert.NotNull(zip.GetEntry("xl/workbook.xml"));
                XNamespace main = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
                XDocument sheet;
                using (var stream = zip.GetEntry("xl/worksheets/sheet1.xml").Open())
                    sheet = XDocument.Load(stream);
                var cells = sheet.Descendants(main + "c").ToList();
                // The sheet is read through an XML parser, so the escaped entities must decode
                // back to the original lines, each cell being an inline string in column A, rows 1
                // to 3.
                Assert.All(cells, c => Assert.Equal("inlineStr", (string)c.Attribute("t")));
                Assert.Equal(new[] { "A1", "A2", "A3" }, cells.Select(c => (string)c.Attribute("r")));
                Assert.Equal(Lines, cells.Select(c => c.Value));
            }
        }

        [Fact]
        public void JsonEscapesQuotesAndBackslashes()
        {
            var lines = new List<string> { @"C:\say ""hi"".txt" };
            string json = ListExporter.BuildText(lines, ExportFormat.Json);
            // The raw JSON must show doubled backslashes and escaped quotes, and a round trip
            // through the serializer must restore the original string.
            Assert.Contains(@"C:\\say \""hi\"".txt", json);
            Assert.Equal(lines, new JavaScriptSerializer().Deserialize<List<string>>(json));
            Assert.Equal(Lines, new JavaScriptSerializer().Deserialize<List<string>>(File.ReadAllText(Export(ExportFormat.Json, ".json"))));
            // A long list (over the serializer's default 2M characters) is written whole.
            var many = Enumerable.Range(0, 50000).Select(i => @"C:\Users\someone\Documents\Projects\file" + i + ".txt").ToList();
            // Checking for the last element shows the output was not cut short and no length
            // exception was thrown.
            Assert.EndsWith(@"file49999.txt""]", ListExporter.BuildText(many, ExportFormat.Json));
        }
    }
}
