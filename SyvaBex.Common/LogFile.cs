namespace SyvaBex.Common {
    /// <summary>
    /// provides logging capabilities;
    /// use this class to log output into text files
    /// </summary>
    /// <example>
    /// The following code logs a message to the default log file
    /// <code>
    /// LogFile log = new LogFile();
    /// log.WriteLine("service is stopping...");
    /// </code>
    /// </example>
    public class LogFile {
        /// <summary>
        /// Defaults to a temporary path until a constructor or LogFilePath sets another.
        /// </summary>
        string logFilePath = Utils.GetTempFilePath("log");   //where we log stuff; by default this is our file
        /// <summary>
        /// Opens the file fresh for each call, so no handle stays open between writes.
        /// </summary>
        System.IO.StreamWriter CreateWriter() {
            if (!System.IO.File.Exists(logFilePath))
                return System.IO.File.CreateText(logFilePath);
            return System.IO.File.AppendText(logFilePath);
        }
        /// <summary>
        /// constructor; uses the given log file and optionally deletes it
        /// </summary>
        /// <param name="logFilePath">the file to log to</param>
        /// <param name="delete">true to delete the existing file first</param>
        public LogFile(string logFilePath, bool delete) {
            // Deletes before assigning, so the first write starts a new file.
            if (delete)
                Utils.SafeDeleteFile(logFilePath);

            this.logFilePath = logFilePath;
        }
        /// <summary>
        /// default constructor; logs to a temporary file
        /// </summary>
        public LogFile() {
        }
        /// <summary>
        /// logs a string into the log file
        /// </summary>
        /// <param name="log">the string to be logged</param>
        public void WriteLine(string log) {
            // Logging failures such as a locked file are swallowed so that logging never throws.
            try {
                using (System.IO.StreamWriter writer = CreateWriter()) {
                    writer.WriteLine(log);
                    writer.Close();
                }
            }
            catch {
                //say nothing
            }
        }
        /// <summary>
        /// logs a formated string into the log file
        /// </summary>
        /// <param name="format">the format</param>
        /// <param name="args">the params in the format string</param>
        public void Write(string format,params object[] args) {
            try {
                using (System.IO.StreamWriter writer = CreateWriter()) {
                    // Text with braces is read as format items, so unescaped braces throw and the
                    // line is lost silently.
                    writer.Write(format, args);
                    writer.WriteLine();
                    writer.Close();
                }
            }
            catch {
                //say nothing
            }
        }
        /// <summary>
        /// gets or sets the path of the log file
        /// </summary>
        public string LogFilePath {
            set {
                logFilePath = value;
            }
            get {
                return logFilePath;
            }
        }
    }
}
