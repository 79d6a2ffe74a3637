// Stand-in for the Syncfusion DocIO library, which NuGet does not serve here: only what this program uses.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Syncfusion.OfficeChart;

namespace Syncfusion.DocIO.DLS
{
    /// <summary>
    /// Writes a WordDocument as a .docx package: the document part with its sections, paragraphs
    /// and tables, and a styles part holding the styles the paragraphs name.
    /// </summary>
    internal static class DocxWriter
    {
        internal static readonly XNamespace W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        private static readonly XNamespace Pkg = "http://schemas.openxmlformats.org/package/2006/relationships";
        private const string RelType = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/";

        internal static void Write(WordDocument document, string fileName)
        {
            var styles = new SortedSet<string> { "Normal" };
            var body = new XElement(W + "body");
            for (int s = 0; s < document.Sections.Count; s++)
            {
                WSection section = document.Sections[s];
                bool last = s == document.Sections.Count - 1;
                XNode previous = body.LastNode;
                foreach (object item in section.Items)
                {
                    IEnumerable<XElement> elements = item is WTable table
                        ? new[] { TableXml(table, styles) }
                        : ParagraphXml((WParagraph)item, styles);
                    foreach (XElement element in elements)
                    {
                        // Two tables in a row would run together, so a paragraph goes between them.
                        if (element.Name == W + "tbl" && (body.LastNode as XElement)?.Name == W + "tbl")
                        {
                            body.Add(new XElement(W + "p"));
                        }
                        body.Add(element);
                    }
                }
                // A section ends on a paragraph of its own.
                if (body.LastNode == previous || (body.LastNode as XElement)?.Name != W + "p")
                {
                    body.Add(new XElement(W + "p"));
                }
                XElement sectPr = SectionXml(section);
                if (last)
                {
                    body.Add(sectPr);
                }
                else
                {
                    // A section other than the last ends with the paragraph that carries its properties.
                    XElement closing = (XElement)body.LastNode;
                    XElement pPr = closing.Element(W + "pPr");
                    if (pPr == null)
                    {
                        pPr = new XElement(W + "pPr");
                        closing.AddFirst(pPr);
                    }
                    pPr.Add(sectPr);
                }
            }

            var documentXml = new XDocument(new XElement(W + "document", new XAttribute(XNamespace.Xmlns + "w", W), body));
            var stylesXml = new XDocument(new XElement(W + "styles", new XAttribute(XNamespace.Xmlns + "w", W),
                styles.Select(StyleXml)));
            XNamespace types = "http://schemas.openxmlformats.org/package/2006/content-types";
            var contentTypes = new XDocument(new XElement(types + "Types",
                new XElement(types + "Default", new XAttribute("Extension", "rels"),
                    new XAttribute("ContentType", "application/vnd.openxmlformats-package.relationships+xml")),
                new XElement(types + "Default", new XAttribute("Extension", "xml"), new XAttribute("ContentType", "application/xml")),
                new XElement(types + "Override", new XAttribute("PartName", "/word/document.xml"),
                    new XAttribute("ContentType", "application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml")),
                new XElement(types + "Override", new XAttribute("PartName", "/word/styles.xml"),
                    new XAttribute("ContentType", "application/vnd.openxmlformats-officedocument.wordprocessingml.styles+xml"))));

            using (var file = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            using (var zip = new ZipArchive(file, ZipArchiveMode.Create))
            {
                AddPart(zip, "[Content_Types].xml", contentTypes);
                AddPart(zip, "_rels/.rels", Relationships(("officeDocument", "word/document.xml")));
                AddPart(zip, "word/document.xml", documentXml);
                AddPart(zip, "word/_rels/document.xml.rels", Relationships(("styles", "styles.xml")));
                AddPart(zip, "word/styles.xml", stylesXml);
            }
        }

        private static void AddPart(ZipArchive zip, string name, XDocument part)
        {
            using (Stream stream = zip.CreateEntry(name).Open())
            using (XmlWriter writer = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
            {
                part.Save(writer);
            }
        }

        private static XDocument Relationships(params (string type, string target)[] relationships)
        {
            return new XDocument(new XElement(Pkg + "Relationships",
                relationships.Select((r, i) => new XElement(Pkg + "Relationship", new XAttribute("Id", "rId" + (i + 1)),
                    new XAttribute("Type", RelType + r.type), new XAttribute("Target", r.target)))));
        }

        /// <summary>A style's id is its name without spaces ("Heading 1" is Heading1).</summary>
        private static string StyleId(string name) => name.Replace(" ", "");

        private static XElement StyleXml(string name)
        {
            var style = new XElement(W + "style", new XAttribute(W + "type", "paragraph"), new XAttribute(W + "styleId", StyleId(name)));
            if (name == "Normal")
            {
                style.Add(new XAttribute(W + "default", "1"), new XElement(W + "name", new XAttribute(W + "val", "Normal")));
                return style;
            }
            // A name such as Heading 2 gets keep-with-next and outline level 1 (its number less
            // one), but no font, size or colour of its own, so such a paragraph takes only
            // Normal's look plus its runs' formatting; DocIO's built-in heading styles carry their
            // own character formatting.
            bool heading = name.StartsWith("Heading ", StringComparison.Ordinal) && int.TryParse(name.Substring(8), out _);
            style.Add(new XElement(W + "name", new XAttribute(W + "val", heading ? name.ToLowerInvariant() : name)),
                new XElement(W + "basedOn", new XAttribute(W + "val", "Normal")),
                new XElement(W + "next", new XAttribute(W + "val", "Normal")),
                new XElement(W + "qFormat"));
            if (heading)
            {
                style.Add(new XElement(W + "pPr", new XElement(W + "keepNext"),
                    new XElement(W + "outlineLvl", new XAttribute(W + "val", int.Parse(name.Substring(8)) - 1))));
            }
            return style;
        }

        /// <summary>Points to twentieths of a point.</summary>
        private static string Twips(float points) => ((int)Math.Round(points * 20)).ToString(CultureInfo.InvariantCulture);

        private static XElement SectionXml(WSection section)
        {
            // Every section gets US Letter pages (12240 by 15840 twips, 8.5 by 11 inches) with
            // one-inch margins (1440 twips), whatever the section itself holds, and any break
            // other than NoBreak is written as a new page; DocIO writes the section's own page
            // setup and keeps its other break kinds, such as odd or even page.
            var sectPr = new XElement(W + "sectPr",
                new XElement(W + "type", new XAttribute(W + "val", section.BreakCode == SectionBreakCode.NoBreak ? "continuous" : "nextPage")),
                new XElement(W + "pgSz", new XAttribute(W + "w", "12240"), new XAttribute(W + "h", "15840")),
                new XElement(W + "pgMar", new XAttribute(W + "top", "1440"), new XAttribute(W + "right", "1440"),
                    new XAttribute(W + "bottom", "1440"), new XAttribute(W + "left", "1440"),
                    new XAttribute(W + "header", "720"), new XAttribute(W + "footer", "720"), new XAttribute(W + "gutter", "0")));
            if (section.Columns.Count > 0)
            {
                sectPr.Add(new XElement(W + "cols", new XAttribute(W + "num", section.Columns.Count),
                    new XAttribute(W + "space", Twips(section.Columns[0].spacing)), new XAttribute(W + "equalWidth", "0"),
                    section.Columns.Select(c => new XElement(W + "col", new XAttribute(W + "w", Twips(c.width)),
                        new XAttribute(W + "space", Twips(c.spacing))))));
            }
            return sectPr;
        }

        /// <summary>
        /// The paragraph as w:p elements. A chart cannot sit inside a paragraph, so it splits the
        /// paragraph: the text before it, the chart's title and table, then the text after it.
        /// </summary>
        private static IEnumerable<XElement> ParagraphXml(WParagraph paragraph, SortedSet<string> styles)
        {
            var parts = new List<XElement>();
            XElement current = null;
            foreach (object item in paragraph.Items)
            {
                if (item is WChart chart)
                {
                    if (current != null)
                    {
                        parts.Add(current);
                        current = null;
                    }
                    parts.AddRange(ChartXml(chart, styles));
                }
                else
                {
                    current ??= new XElement(W + "p", ParagraphProperties(paragraph, styles));
                    current.Add(RunXml((WTextRange)item));
                }
            }
            if (current != null || parts.Count == 0)
            {
                parts.Add(current ?? new XElement(W + "p", ParagraphProperties(paragraph, styles)));
            }
            return parts;
        }

        private static XElement ParagraphProperties(WParagraph paragraph, SortedSet<string> styles)
        {
            var pPr = new XElement(W + "pPr");
            if (!string.IsNullOrEmpty(paragraph.StyleName))
            {
                styles.Add(paragraph.StyleName);
                pPr.Add(new XElement(W + "pStyle", new XAttribute(W + "val", StyleId(paragraph.StyleName))));
            }
            WParagraphFormat format = paragraph.ParagraphFormat;
            var spacing = new XElement(W + "spacing", new XAttribute(W + "before", Twips(format.BeforeSpacing)),
                new XAttribute(W + "after", Twips(format.AfterSpacing)));
            if (format.LineSpacing > 0)
            {
                // 12 points is single spacing, 240 in Word's "auto" line rule.
                spacing.Add(new XAttribute(W + "line", Twips(format.LineSpacing)), new XAttribute(W + "lineRule", "auto"));
            }
            pPr.Add(spacing);
            // Any alignment other than these three, such as Distribute, is written as left here,
            // where DocIO keeps it.
            string jc = format.HorizontalAlignment switch
            {
                HorizontalAlignment.Center => "center",
                HorizontalAlignment.Right => "right",
                HorizontalAlignment.Justify => "both",
                _ => "left"
            };
            pPr.Add(new XElement(W + "jc", new XAttribute(W + "val", jc)));
            return pPr;
        }

        /// <summary>A run; tabs become w:tab and line ends w:br.</summary>
        private static XElement RunXml(WTextRange range)
        {
            var run = new XElement(W + "r");
            WCharacterFormat format = range.CharacterFormat;
            var rPr = new XElement(W + "rPr");
            if (!string.IsNullOrEmpty(format.FontName))
            {
                rPr.Add(new XElement(W + "rFonts", new XAttribute(W + "ascii", format.FontName),
                    new XAttribute(W + "hAnsi", format.FontName), new XAttribute(W + "cs", format.FontName)));
            }
            if (format.Bold)
            {
                rPr.Add(new XElement(W + "b"));
            }
            if (format.Italic)
            {
                rPr.Add(new XElement(W + "i"));
            }
            if (!format.TextColor.IsEmpty)
            {
                rPr.Add(new XElement(W + "color", new XAttribute(W + "val",
                    format.TextColor.R.ToString("X2") + format.TextColor.G.ToString("X2") + format.TextColor.B.ToString("X2"))));
            }
            if (format.FontSize > 0)
            {
                rPr.Add(new XElement(W + "sz", new XAttribute(W + "val", (int)Math.Round(format.FontSize * 2))));
            }
            if (rPr.HasElements)
            {
                run.Add(rPr);
            }
            var text = new StringBuilder();
            void flush()
            {
                if (text.Length > 0)
                {
                    run.Add(new XElement(W + "t", new XAttribute(XNamespace.Xml + "space", "preserve"), text.ToString()));
                    text.Clear();
                }
            }
            string value = range.Text.Replace("\r\n", "\n").Replace('\r', '\n');
            foreach (char c in value)
            {
                if (c == '\t' || c == '\n')
                {
                    flush();
                    run.Add(new XElement(W + (c == '\t' ? "tab" : "br")));
                }
                else if (XmlConvert.IsXmlChar(c) || char.IsSurrogate(c))
                {
                    text.Append(c);
                }
            }
            flush();
            return run;
        }

        private static XElement TableXml(WTable table, SortedSet<string> styles)
        {
            XElement border(string side) => new XElement(W + side, new XAttribute(W + "val", "single"),
                new XAttribute(W + "sz", "4"), new XAttribute(W + "space", "0"), new XAttribute(W + "color", "auto"));
            var tbl = new XElement(W + "tbl",
                new XElement(W + "tblPr",
                    new XElement(W + "tblW", new XAttribute(W + "w", "0"), new XAttribute(W + "type", "auto")),
                    new XElement(W + "tblBorders", border("top"), border("left"), border("bottom"), border("right"),
                        border("insideH"), border("insideV"))),
                new XElement(W + "tblGrid", table.Rows.Count == 0 ? null : table.Rows[0].Cells.Select(c =>
                    new XElement(W + "gridCol", new XAttribute(W + "w", Twips(c.Width))))));
            foreach (WTableRow row in table.Rows)
            {
                var tr = new XElement(W + "tr");
                foreach (WTableCell cell in row.Cells)
                {
                    var tcPr = new XElement(W + "tcPr", new XElement(W + "tcW", new XAttribute(W + "w", Twips(cell.Width)),
                        new XAttribute(W + "type", "dxa")));
                    var tcBorders = new XElement(W + "tcBorders");
                    // Only a Cleared left or right border changes a cell. Every other border type,
                    // width or colour, and the top and bottom sides, fall back to the table's
                    // single thin borders set above; DocIO writes each cell's border settings as
                    // given.
                    if (cell.CellFormat.Borders.Left.BorderType == BorderStyle.Cleared)
                    {
                        tcBorders.Add(new XElement(W + "left", new XAttribute(W + "val", "nil")));
                    }
                    if (cell.CellFormat.Borders.Right.BorderType == BorderStyle.Cleared)
                    {
                        tcBorders.Add(new XElement(W + "right", new XAttribute(W + "val", "nil")));
                    }
                    if (tcBorders.HasElements)
                    {
                        tcPr.Add(tcBorders);
                    }
                    var tc = new XElement(W + "tc", tcPr, cell.Paragraphs.SelectMany(p => ParagraphXml(p, styles)));
                    // A cell has to end on a paragraph.
                    if (cell.Paragraphs.Count == 0)
                    {
                        tc.Add(new XElement(W + "p"));
                    }
                    tr.Add(tc);
                }
                tbl.Add(tr);
            }
            return tbl;
        }

        /// <summary>
        /// A chart as its title, in the title's font, then per series a table of its points: the x value
        /// (category) and the y value, headed by the axes' titles. Cells left empty on both sides
        /// are skipped.
        /// </summary>
        private static IEnumerable<XElement> ChartXml(WChart chart, SortedSet<string> styles)
        {
            var parts = new List<XElement>();
            var title = new WParagraph();
            WCharacterFormat titleFormat = ((WTextRange)title.AppendText(chart.ChartTitle ?? "")).CharacterFormat;
            titleFormat.Bold = chart.ChartTitleArea.Bold;
            titleFormat.FontName = chart.ChartTitleArea.FontName;
            titleFormat.FontSize = (float)chart.ChartTitleArea.Size;
            parts.AddRange(ParagraphXml(title, styles));
            foreach (ChartSerie serie in ((ChartSeries)chart.Series).Items)
            {
                List<object> xs = (serie.CategoryLabels as ChartRange)?.Cells() ?? new List<object>();
                List<object> ys = (serie.Values as ChartRange)?.Cells() ?? new List<object>();
                var rows = new List<(string, string)>();
                for (int i = 0; i < Math.Max(xs.Count, ys.Count); i++)
                {
                    string x = i < xs.Count ? Convert.ToString(xs[i], CultureInfo.InvariantCulture) : "";
                    string y = i < ys.Count ? Convert.ToString(ys[i], CultureInfo.InvariantCulture) : "";
                    if (!string.IsNullOrEmpty(x) || !string.IsNullOrEmpty(y))
                    {
                        rows.Add((x, y));
                    }
                }
                var table = new WTable();
                table.ResetCells(rows.Count + 1, 2);
                table[0, 0].AddParagraph().AppendText(chart.PrimaryCategoryAxis.Title ?? "x").CharacterFormat.Bold = true;
                table[0, 1].AddParagraph().AppendText(chart.PrimaryValueAxis.Title ?? serie.Name ?? "y").CharacterFormat.Bold = true;
                for (int i = 0; i < rows.Count; i++)
                {
                    table[i + 1, 0].AddParagraph().AppendText(rows[i].Item1);
                    table[i + 1, 1].AddParagraph().AppendText(rows[i].Item2);
                }
                parts.Add(TableXml(table, styles));
            }
            return parts;
        }
    }
}
