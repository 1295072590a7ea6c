// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcUCsvWriter, the engine's CSV file writer: fields are
// written one by one (quoted where they hold the separator, a quote or a line break), ForceNewLine ends
// the row.
using System;
using System.IO;
using System.Text;

namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcUCsvWriter : IDisposable
    {
        private readonly string m_separator;
        private StreamWriter m_writer;
        private bool m_row_started;

        public LcUCsvWriter()
            : this(",")
        {
        }

        public LcUCsvWriter(string separator)
        {
            m_separator = separator;
        }

        public bool OpenFile(string filename, LcUCsvWriterEEncoding encoding)
        {
            try
            {
                m_writer = new StreamWriter(filename, false, new UTF8Encoding(true));
                m_row_started = false;
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }

        public void WriteField(string field)
        {
            field = field ?? string.Empty;
            if (field.Contains(m_separator) || field.Contains("\"") || field.Contains("\n") || field.Contains("\r"))
                field = "\"" + field.Replace("\"", "\"\"") + "\"";
            if (m_row_started)
                m_writer.Write(m_separator);
            m_writer.Write(field);
            m_row_started = true;
        }

        public void ForceNewLine()
        {
            m_writer.WriteLine();
            m_row_started = false;
        }

        public void CloseFile()
        {
            if (m_writer != null)
                m_writer.Dispose();
            m_writer = null;
        }

        public void Dispose()
        {
            CloseFile();
        }
    }
}
