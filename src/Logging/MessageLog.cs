/*
 * Holds an in-memory list of log entries and writes them out as text to a file, a TextWriter or a
 * StringBuilder. Each entry records the local time when it is created. When written, an entry puts
 * its timestamp, severity and message on one line, separated by a fixed separator string. Then,
 * for each exception in its inner-exception chain, it writes a tab-indented block. CountNonNominal
 * is recomputed by scanning the list on every read.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace App.Logging
{
    public class MessageLog : System.Collections.ObjectModel.Collection<LogEntry>
    {
        /// <summary>
        /// Creates the entry with no exception, stamped with the current local time.
        /// </summary>
        public void AddEntry(Severity severity, string message)
        {
            var item = new LogEntry(severity, message);
            base.Add(item);
        }

        public void AppendToFile(string path)
        {
            // Append creates the file if it is absent and writes after existing content; all
            // entries still held are written each call, so repeated calls write earlier entries
            // again.
            using (var fileStream = new FileStream(path, FileMode.Append, FileAccess.Write))
            using (var writer = new StreamWriter(fileStream))
                foreach (LogEntry item in this)
                    item.Write(writer);
        }

        public int CountNonNominal
        {
            get
            {
                int result = 0;
                foreach (LogEntry item in this)
                    if (item.Severity != Severity.Nominal)
                        result++;

                return result;
            }
        }
    }

    public class LogEntry
    {
        public LogEntry(Severity severity, string message)
            : this(severity, null, message)
        { }

        public LogEntry(Severity severity, Exception exception, string message)
        {
            this.Timestamp = DateTime.Now;
            this.Exception = exception;
            this.Severity = severity;
            this.Message = message;
        }

        public DateTime Timestamp { get; private set; }
        public Severity Severity { get; private set; }
        public string Message { get; private set; }
        public Exception Exception { get; private set; }

        public void Write(TextWriter writer)
        {
            writer.Write(Timestamp.ToString("r", CultureInfo.InvariantCulture));
            writer.Write("\xCC\x83");

            writer.Write(Severity.ToString());
            writer.Write("\xCC\x83");

            writer.WriteLine(Message);

            // Starting at 1 indents the outermost exception by one tab, and each inner exception
            // gets one more tab; stack lines get an extra tab beyond that.
            int depth = 1;
            for (var e = Exception; e != null; e = e.InnerException, depth++)
            {
                var padTabs = "".PadRight(depth, '\t');

                writer.WriteLine(padTabs + e.GetType().Name);
                writer.WriteLine(padTabs + e.Message);

                // A null trace becomes empty, which Split turns into one empty part, so a tab-only
                // line is still written; CRLF is folded first so no stray carriage returns remain.
                var stackTrace = (e.StackTrace ?? "").Replace("\r\n", "\n");
                var stackTraceParts = stackTrace.Split('\n');
                foreach (var part in stackTraceParts)
                {
                    writer.Write(padTabs + '\t');
                    writer.WriteLine(part);
                }
            }
        }

        public void Write(StringBuilder writer)
        {
            // The StringWriter appends into the given builder rather than replacing its contents.
            var textWriter = new StringWriter(writer);
            Write(textWriter);
        }
    }
}
