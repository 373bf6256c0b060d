// Stand-in for LumenWorks.Framework.IO.Csv.CsvReader (LumenWorks CSV reader, not served).
// Written from the project's callers: a forward-only reader of delimiter-separated records with
// optional header row, double-quoted fields ("" inside quotes is one quote) and CR/LF line ends.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace LumenWorks.Framework.IO.Csv
{
    public class CsvReader : IDisposable
    {
        private const char Quote = '"';

        private readonly TextReader _reader;
        private readonly bool _hasHeaders;
        private readonly char _delimiter;
        private string[] _headers;
        private string[] _fields;
        private bool _headersRead;

        public CsvReader(TextReader reader, bool hasHeaders, char delimiter)
        {
            if (reader == null)
                throw new ArgumentNullException("reader");
            _reader = reader;
            _hasHeaders = hasHeaders;
            _delimiter = delimiter;
            CurrentRecordIndex = -1;
            MissingFieldAction = MissingFieldAction.ParseError;
        }

        public MissingFieldAction MissingFieldAction { get; set; }

        /// <summary>
        /// 0-based index of the current data record (the header row is not counted); -1 before the first.
        /// </summary>
        public long CurrentRecordIndex { get; private set; }

        /// <summary>
        /// Number of fields of the current record, or of the header row before the first record is read.
        /// </summary>
        public int FieldCount
        {
            get
            {
                EnsureHeaders();
                if (_fields != null)
                    return _fields.Length;
                return _headers != null ? _headers.Length : 0;
            }
        }

        public string[] GetFieldHeaders()
        {
            EnsureHeaders();
            return _headers != null ? (string[])_headers.Clone() : new string[0];
        }

        public string this[int field]
        {
            get
            {
                if (_fields == null)
                    throw new InvalidOperationException("No current record.");
                if (field < 0)
                    throw new ArgumentOutOfRangeException("field");
                if (field >= _fields.Length)
                {
                    if (MissingFieldAction == MissingFieldAction.ReplaceByEmpty)
                        return string.Empty;
                    throw new IndexOutOfRangeException(string.Format("Record {0} has no field {1}.", CurrentRecordIndex, field));
                }
                return _fields[field];
            }
        }

        public string this[string field]
        {
            get
            {
                EnsureHeaders();
                var index = _headers == null ? -1 : Array.IndexOf(_headers, field);
                if (index < 0)
                    throw new ArgumentException(string.Format("'{0}' is not a field header.", field), "field");
                return this[index];
            }
        }

        public bool ReadNextRecord()
        {
            EnsureHeaders();
            var record = ReadRecord();
            if (record == null)
            {
                _fields = null;
                return false;
            }
            // No field count is checked against earlier records, so a short record is accepted;
            // LumenWorks raises a missing-field error on it when MissingFieldAction is ParseError.
            _fields = record;
            CurrentRecordIndex++;
            return true;
        }

        public void Dispose()
        {
            _reader.Dispose();
        }

        private void EnsureHeaders()
        {
            if (_headersRead)
                return;
            _headersRead = true;
            if (_hasHeaders)
                _headers = ReadRecord();
        }

        /// <summary>
        /// Reads one record; empty lines are skipped. Returns null at the end of the text.
        /// </summary>
        private string[] ReadRecord()
        {
            // A line starting with # is read as data here, whereas LumenWorks by default treats #
            // as its comment character and skips such lines.
            while (true)
            {
                var c = _reader.Peek();
                if (c < 0)
                    return null;
                if (c == '\r' || c == '\n')
                {
                    ReadLineEnd();
                    continue;
                }
                break;
            }

            var fields = new List<string>();
            var field = new StringBuilder();
            var quoted = false;
            while (true)
            {
                var c = _reader.Read();
                if (quoted)
                {
                    if (c < 0)
                        break;
                    if (c == Quote)
                    {
                        if (_reader.Peek() == Quote)
                        {
                            _reader.Read();
                            field.Append(Quote);
                        }
                        else
                        {
                            quoted = false;
                        }
                    }
                    else
                    {
                        field.Append((char)c);
                    }
                    continue;
                }

                if (c < 0 || c == '\r' || c == '\n')
                {
                    if (c == '\r' && _reader.Peek() == '\n')
                        _reader.Read();
                    break;
                }
                if (c == _delimiter)
                {
                    fields.Add(field.ToString());
                    field.Clear();
                }
                else if (c == Quote && field.Length == 0)
                {
                    quoted = true;
                }
                else
                {
                    // Unquoted fields keep their leading and trailing spaces here, whereas
                    // LumenWorks trims unquoted values by default.
                    field.Append((char)c);
                }
            }
            fields.Add(field.ToString());
            return fields.ToArray();
        }

        private void ReadLineEnd()
        {
            if (_reader.Read() == '\r' && _reader.Peek() == '\n')
                _reader.Read();
        }
    }
}
