// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcUCsvReader, the engine's CSV tokenizer. It reads the
// file for real (plain CSV): fields separated by commas, records by line ends; a field in double quotes
// may hold commas, line ends and doubled quotes. Text is UTF-8 (a byte order mark is skipped) until the
// caller sets a code page.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcUCsvReader : IDisposable
    {
        private byte[] m_bytes;
        private int m_pos;
        private Encoding m_encoding = new UTF8Encoding(false);

        /// <summary>Opens the file for reading from its first record; false when it cannot be read.</summary>
        public bool OpenFile(string fileName)
        {
            try
            {
                m_bytes = File.ReadAllBytes(fileName);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
            {
                m_bytes = null;
                return false;
            }
            m_pos = 0;
            m_after_comma = false;
            m_record_done = false;
            if (m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF)
                m_pos = 3;
            return true;
        }

        /// <summary>The code page the fields that follow are decoded with (e.g. 1252).</summary>
        public void SetCodepage(int codepage)
        {
            m_encoding = Encoding.GetEncoding(codepage);
        }

        /// <summary>
        /// The next field of the current record (OK); EOL once the record's fields are read (the next
        /// call starts the next record); EOF at the end of the file.
        /// </summary>
        public LcUCsvReaderEResult ReadNextField(out string value)
        {
            value = null;
            if (m_bytes == null)
                return LcUCsvReaderEResult.Error;
            if (m_record_done)
            {
                m_record_done = false;
                return LcUCsvReaderEResult.EOL;
            }
            bool at_end = m_pos >= m_bytes.Length;
            if (!m_after_comma)
            {
                if (at_end)
                    return LcUCsvReaderEResult.EOF;
                if (IsLineEnd(m_bytes[m_pos]))
                {
                    SkipLineEnd();
                    return LcUCsvReaderEResult.EOL;
                }
            }
            m_after_comma = false;

            var field = new List<byte>();
            bool quoted = !at_end && m_bytes[m_pos] == (byte)'"';
            if (quoted)
                m_pos++;
            while (true)
            {
                if (m_pos >= m_bytes.Length)
                {
                    m_record_done = true;
                    break;
                }
                byte b = m_bytes[m_pos];
                if (quoted)
                {
                    m_pos++;
                    if (b != (byte)'"')
                        field.Add(b);
                    else if (m_pos < m_bytes.Length && m_bytes[m_pos] == (byte)'"')
                    {
                        field.Add(b);
                        m_pos++;
                    }
                    else
                        quoted = false;
                    continue;
                }
                if (b == (byte)',')
                {
                    m_pos++;
                    m_after_comma = true;
                    break;
                }
                if (IsLineEnd(b))
                {
                    SkipLineEnd();
                    m_record_done = true;
                    break;
                }
                field.Add(b);
                m_pos++;
            }
            value = m_encoding.GetString(field.ToArray());
            return LcUCsvReaderEResult.OK;
        }

        // The field read last ended with a comma: another field (maybe empty) follows on the line.
        private bool m_after_comma;
        // The field read last ended the record: the next read answers EOL.
        private bool m_record_done;

        private static bool IsLineEnd(byte b)
        {
            return b == (byte)'\r' || b == (byte)'\n';
        }

        private void SkipLineEnd()
        {
            if (m_bytes[m_pos] == (byte)'\r' && m_pos + 1 < m_bytes.Length && m_bytes[m_pos + 1] == (byte)'\n')
                m_pos += 2;
            else
                m_pos++;
        }

        public void CloseFile()
        {
            m_bytes = null;
        }

        public void Dispose()
        {
            CloseFile();
        }
    }
}
