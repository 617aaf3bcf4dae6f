/*
 * Serializes a list of output lines to a string or a file. BuildText produces text, CSV, Markdown
 * or JSON in memory, and Export either writes that text as UTF-8 with a byte order mark or, for
 * Xlsx, assembles a minimal spreadsheet package whose single worksheet holds one inline-string
 * cell per line in column A. AddPart writes each XML part of that package into the zip archive.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Security;
using System.Text;
using System.Web.Script.Serialization;

namespace FileScanning {
    /// <summary>Writes the result lines as text, CSV, Markdown, JSON or an Excel workbook.</summary>
    public static class ListExporter {
        public static string BuildText(
            IList<string> lines,
            ExportFormat format) {
            // JSON is a plain array of strings; the raised MaxJsonLength lets very long lists
            // serialize instead of throwing once the serializer's default limit is passed.
            if (format == ExportFormat.Json)
                return new JavaScriptSerializer { MaxJsonLength = int.MaxValue }.Serialize(lines);

            var builder = new StringBuilder();
            foreach (var line in lines) {
                switch (format) {
                    case ExportFormat.Csv:
                        // A line is quoted only when it contains a comma, quote, CR or LF, with
                        // inner quotes doubled: b, "c".txt becomes "b, ""c"".txt", while a.txt
                        // stays bare.
                        builder.Append(line.IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0 ? "\"" + line.Replace("\"", "\"\"") + "\"" : line);
                        break;
                    case ExportFormat.Markdown:
                        builder.Append("- `").Append(line).Append('`');
                        break;
                    // Text, and any other format passed here including Xlsx, writes the line
                    // unchanged.
                    default:
                        builder.Append(line);
                        break;
                }

                // Every line, the last one included, ends with CRLF; an empty list gives an empty
                // string.
                builder.Append("\r\n");
            }

            return builder.ToString();
        }

        public static void Export(
            string path,
            IList<string> lines,
            ExportFormat format) {
            if (format != ExportFormat.Xlsx) {
                // File.WriteAllText replaces any existing file, and this encoding writes a UTF-8
                // byte order mark first.
                File.WriteAllText(path, BuildText(lines, format), new UTF8Encoding(true));
                return;
            }

            var rows = new StringBuilder();
            // Rows and cells are numbered from 1, so line i goes to cell A(i+1);
            // SecurityElement.Escape turns <, >, &, quotes and apostrophes into entities, and
            // xml:space="preserve" keeps the line's leading and trailing spaces.
            for (int i = 0; i < lines.Count; i++)
                rows.Append("<row r=\"").Append(i + 1).Append("\"><c r=\"A").Append(i + 1)
                    .Append("\" t=\"inlineStr\"><is><t xml:space=\"preserve\">").Append(SecurityElement.Escape(lines[i])).Append("</t></is></c></row>");

            // File.Create truncates an existing file, and the archive writes its central directory
            // when the using block disposes it, so the file is a valid zip only after that.
            using (var zip = new ZipArchive(File.Create(path), ZipArchiveMode.Create)) {
                AddPart(zip, "[Content_Types].xml",
                    "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\">"
                    + "<Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/>"
                    + "<Default Extension=\"xml\" ContentType=\"application/xml\"/>"
                    + "<Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/>"
                    + "<Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/>"
                    + "</Types>");
                AddPart(zip, "_rels/.rels",
                    "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">"
                    + "<Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"xl/workbook.xml\"/>"
                    + "</Relationships>");
                // The r:id rId1 here must match the Id in xl/_rels/workbook.xml.rels for the sheet
                // to resolve; the sheet name is fixed.
                AddPart(zip, "xl/workbook.xml",
                    "<workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\">"
                    + "<sheets><sheet name=\"PathPick\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>");
                AddPart(zip, "xl/_rels/workbook.xml.rels",
                    "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">"
                    + "<Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet\" Target=\"worksheets/sheet1.xml\"/>"
                    + "</Relationships>");
                AddPart(zip, "xl/worksheets/sheet1.xml",
                    "<worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData>" + rows + "</sheetData></worksheet>");
            }
        }

        private static void AddPart(
            ZipArchive zip,
            string name,
            string xml) {
            // Each part is written without a byte order mark behind a standalone XML declaration;
            // disposing the writer closes the entry stream before the next entry is created, which
            // ZipArchive in Create mode requires since only one entry may be open at a time.
            using (var writer = new StreamWriter(zip.CreateEntry(name).Open(), new UTF8Encoding(false)))
                writer.Write("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>\r\n" + xml);
        }
    }
}
