// Stand-in for the DbfDataReader library, which NuGet does not serve here: only what this program uses.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace DbfDataReader
{
    /// <summary>How a DbfDataReader reads its table.</summary>
    public class DbfDataReaderOptions
    {
        /// <summary>Whether records marked as deleted ('*') are passed over by Read.</summary>
        public bool SkipDeletedRecords { get; set; }
    }

    /// <summary>
    /// Reads the records of a dBASE (III and later) .dbf table one by one. Values are read from the
    /// fields' text: character (C), numeric (N, F), date (D) and logical (L) fields, decoded as UTF-8.
    /// </summary>
    public class DbfDataReader : IDisposable
    {
        private readonly DbfDataReaderOptions options;
        private readonly FileStream stream;
        private readonly int recordCount;
        private readonly int recordLength;
        private readonly List<(string name, char type, int offset, int length)> fields = new List<(string, char, int, int)>();
        private byte[] record;
        private int recordsRead;

        /// <summary>Opens the table at path and reads its header; Read then moves to the first record.</summary>
        public DbfDataReader(string path, DbfDataReaderOptions options)
        {
            this.options = options ?? new DbfDataReaderOptions();
            stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            byte[] header = ReadBytes(32);
            if (header.Length < 32)
            {
                throw new InvalidDataException("Not a dBASE table: " + path);
            }
            recordCount = BitConverter.ToInt32(header, 4);
            int headerLength = BitConverter.ToUInt16(header, 8);
            recordLength = BitConverter.ToUInt16(header, 10);

            // 32-byte field descriptors follow until the 0x0D terminator; a record starts with its
            // deletion flag, then the fields in order.
            int offset = 1;
            while (stream.Position + 32 <= headerLength)
            {
                byte[] descriptor = ReadBytes(32);
                if (descriptor[0] == 0x0D)
                {
                    break;
                }
                int nameLength = Array.IndexOf(descriptor, (byte)0, 0, 11);
                string name = Encoding.ASCII.GetString(descriptor, 0, nameLength < 0 ? 11 : nameLength);
                fields.Add((name, (char)descriptor[11], offset, descriptor[16]));
                offset += descriptor[16];
            }
            stream.Position = headerLength;
        }

        private byte[] ReadBytes(int count)
        {
            byte[] buffer = new byte[count];
            int read = stream.ReadAtLeast(buffer, count, throwOnEndOfStream: false);
            return read == count ? buffer : buffer.AsSpan(0, read).ToArray();
        }

        /// <summary>Moves to the next record (skipping deleted ones if the options say so); false at the end.</summary>
        public bool Read()
        {
            while (recordsRead < recordCount)
            {
                byte[] next = ReadBytes(recordLength);
                recordsRead++;
                if (next.Length < recordLength || next[0] == 0x1A)
                {
                    break;
                }
                if (next[0] == (byte)'*' && options.SkipDeletedRecords)
                {
                    continue;
                }
                record = next;
                return true;
            }
            record = null;
            return false;
        }

        /// <summary>The 0-based position of the field named name (case is ignored).</summary>
        public int GetOrdinal(string name)
        {
            for (int i = 0; i < fields.Count; i++)
            {
                if (string.Equals(fields[i].name, name, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            throw new IndexOutOfRangeException("No field named " + name);
        }

        /// <summary>
        /// The field's text in the current record: a character field without its trailing blanks,
        /// any other field trimmed, and null for a blank non-character field.
        /// </summary>
        public string GetString(int ordinal)
        {
            if (record == null)
            {
                throw new InvalidOperationException("No current record.");
            }
            var field = fields[ordinal];
            string text = Encoding.UTF8.GetString(record, field.offset, field.length).TrimEnd(' ', '\0');
            if (field.type == 'C')
            {
                return text;
            }
            text = text.Trim();
            return text.Length == 0 ? null : text;
        }

        /// <summary>A numeric field's value; a blank or non-numeric field throws.</summary>
        public decimal GetDecimal(int ordinal) =>
            decimal.Parse(GetString(ordinal) ?? throw new InvalidCastException("The field is empty."),
                NumberStyles.Float, CultureInfo.InvariantCulture);

        /// <summary>A numeric field's value as a whole number.</summary>
        public long GetInt64(int ordinal) => decimal.ToInt64(GetDecimal(ordinal));

        /// <summary>A numeric field's value as a whole number.</summary>
        public int GetInt32(int ordinal) => decimal.ToInt32(GetDecimal(ordinal));

        public void Dispose() => stream.Dispose();
    }
}
