/*
 * Provides leveled file logging through one process-wide LogManager. Each ILog is tagged with a
 * name; it checks the configured level with ShouldLog and passes a formatted line to WriteToLog.
 * WriteToLog serialises writers with a lock, opens the file on first use and rotates it once it
 * grows past the size limit. Rotation renames the current file with a timestamp suffix, then
 * deletes the oldest files beyond the history count as ordered by FileInfoComparer. Until
 * Configure runs, the level is None so ILog writes nothing, and a direct WriteToLog fails on the
 * null path and is dropped.
 */
using System;
using System.IO;
using System.Threading;

namespace GalriNo.Helpers
{
    /// <summary>
    /// Позволяет выводить информацию о ходе работы программы.
    /// </summary>
    public class ILog
    {
		private string _loggerName = null;

		/// <summary>
		/// The name is written into every line, so one ILog per component shows where a message
		/// came from.
		/// </summary>
		public ILog(string loggerName)
		{
			_loggerName = loggerName;
		}

		protected void LogMessage(string msg, string str)
		{
            // Produces, for example, "WARN IOHelper - Failed to delete file: ...", to which
            // WriteToLog then prepends the date, time and thread id.
            LogManager.Instance.WriteToLog(msg + " " + _loggerName + " - " + str);
        }

        /// <summary>
        /// Логирует отладочную информацию.
        /// </summary>
        /// <param name="str">Информация для отображения.</param>
        public void Debug(string str)
        {
            // The level is checked before the line is built, so a disabled level costs only this
            // call.
            if (LogManager.Instance.ShouldLog(LogLevel.Debug))
                LogMessage("DEBUG", str);
        }

        /// <summary>
        /// Логирует информационное сообщение.
        /// </summary>
        /// <param name="str">Информация для отображения.</param>
        public void Info(string str)
        {
            if (LogManager.Instance.ShouldLog(LogLevel.Info))
                LogMessage("INFO", str);
        }

        /// <summary>
        /// Логирует информацию о предупреждении.
        /// </summary>
        /// <param name="str">Информация для отображения.</param>
        public void Warn(string str)
        {
            if (LogManager.Instance.ShouldLog(LogLevel.Warn))
                LogMessage("WARN", str);
        }

        /// <summary>
        /// Логирует информацию об ошибке.
        /// </summary>
        /// <param name="str">Информация для отображения.</param>
        public void Error(string str)
        {
            if (LogManager.Instance.ShouldLog(LogLevel.Error))
                LogMessage("ERROR", str);
        }

        /// <summary>
        /// Логирует информацию, содержащую описание критической ошибки.
        /// </summary>
        /// <param name="str">Информация для отображения.</param>
        public void Fatal(string str)
        {
            if (LogManager.Instance.ShouldLog(LogLevel.Fatal))
                LogMessage("FATAL", str);
        }
    }

    /// <summary>
    /// Orders FileInfo objects by LastWriteTime, oldest first, for TruncateLogFilesHistory; any
    /// other argument type makes the cast throw InvalidCastException.
    /// </summary>
    public class FileInfoComparer : System.Collections.IComparer
    {
        public int Compare(object x, object y)
        {
            FileInfo fi1 = (FileInfo)x;
            FileInfo fi2 = (FileInfo)y;
            return DateTime.Compare(fi1.LastWriteTime, fi2.LastWriteTime);
        }
    }

    /// <summary>
    /// Уровни логирования.
    /// </summary>
    public enum LogLevel
    {
        /// <summary>
        /// None enables nothing: ShouldLog never lists it, so every message level returns false
        /// under it.
        /// </summary>
        None = 0,
        /// <summary>
        /// Отладочная информация.
        /// </summary>
        Debug = 1,
        /// <summary>
        /// Информационные сообщения.
        /// </summary>
        Info = 2,
        /// <summary>
        /// Предупреждения.
        /// </summary>
        Warn = 3,
        /// <summary>
        /// Информация об ошибках.
        /// </summary>
        Error = 4,
        /// <summary>
        /// Информация о фатальных ошибках.
        /// </summary>
        Fatal = 5
    }

    /// <summary>
    /// Глобальный менеджер лога.
    /// </summary>
    public class LogManager
    {
        /// <summary>
        /// Created during type initialization and returned by Instance; the protected constructor
        /// keeps code outside subclasses from making a second manager.
        /// </summary>
        private static LogManager _logManager = new LogManager();

        /// <summary>
        /// Максимальный размер файла лога.
        /// </summary>
        private int _logFileSize;
        /// <summary>
        /// Количество файлов истории.
        /// </summary>
        private int _logHistoryFiles;
        /// <summary>
        /// Директория для файлов лога.
        /// </summary>
        private string _fileDirectory;
        /// <summary>
        /// Имя файла лога.
        /// </summary>
        private string _fileName;
        /// <summary>
        /// Уровень логируемых данных.
        /// </summary>
        private LogLevel _logLevel;
        /// <summary>
        /// Текущий открытый файл лога.
        /// </summary>
        private StreamWriter _currentLogFile;

        /// <summary>
        /// Инициализация.
        /// </summary>
        /// <param name="logLevel">Уровень логируемых данных.</param>
        /// <param name="fileSize">Максимальный размер файла.</param>
        /// <param name="historyFiles">Количество файлов истории.</param>
        /// <param name="fileDirectory">Директория для файлов.</param>
        /// <param name="fileName">Имя для файлов.</param>
        public void Configure(LogLevel logLevel, int fileSize, int historyFiles, string fileDirectory, string fileName)
        {
            _logLevel = logLevel;
            _logFileSize = fileSize;
            _logHistoryFiles = historyFiles;
            _fileDirectory = fileDirectory;
            _fileName = fileName;
        }

        /// <summary>
        /// Определяет, нужно ли логировать сообщение указанного уровня.
        /// </summary>
        /// <param name="msgLogLevel">Уровень сообщения.</param>
        /// <returns>true - если необходимо логировать, иначе - false.</returns>
        public bool ShouldLog(LogLevel msgLogLevel)
        {
            // A message passes when the configured level is at or below its own in the order Debug
            // < Info < Warn < Error < Fatal. For example, a configured level of Warn lets Warn,
            // Error and Fatal through and drops Debug and Info.
            switch (msgLogLevel)
            {
                case LogLevel.Debug:
                    return (_logLevel == LogLevel.Debug);
                case LogLevel.Info:
                    return (_logLevel == LogLevel.Info || _logLevel == LogLevel.Debug);
                case LogLevel.Warn:
                    return (_logLevel == LogLevel.Warn || _logLevel == LogLevel.Info || _logLevel == LogLevel.Debug);
                case LogLevel.Error:
                    return (_logLevel == LogLevel.Error || _logLevel == LogLevel.Warn || _logLevel == LogLevel.Info || _logLevel == LogLevel.Debug);
                case LogLevel.Fatal:
                    return (_logLevel == LogLevel.Fatal || _logLevel == LogLevel.Error || _logLevel == LogLevel.Warn || _logLevel == LogLevel.Info || _logLevel == LogLevel.Debug);
            }

            // Reached for LogLevel.None or an undefined value, so such messages are never written.
            return false;
        }

        /// <summary>
        /// Экземпляр логгера.
        /// </summary>
        public static LogManager Instance
        {
            get { return _logManager; }
        }

        protected LogManager()
        {
            _currentLogFile = null;
        }

        protected void OpenLogFile()
        {
            // A non-null writer means this is a rotation, so it is closed before the file under it
            // is renamed.
            if (_currentLogFile != null)
            {
                _currentLogFile.Close();
                _currentLogFile = null;

                string fileName = Path.Combine(_fileDirectory, _fileName);
                // The suffix is the current time in dd.MM.yyyy-HH.mm.ss form, appended after the
                // full file name.
                string newName = Path.Combine(_fileDirectory, _fileName) + "." + DateTime.Now.ToString("dd.MM.yyyy-HH.mm.ss");
                
                File.Move(fileName, newName);
                // Runs after the rename and before the new file is created, so the count covers
                // only files whose names start with _fileName.
                TruncateLogFilesHistory();
            }

            // Append mode with FileShare.ReadWrite continues an existing file after a restart and
            // lets other processes read it while it is open.
            _currentLogFile = new StreamWriter(new FileStream(Path.Combine(_fileDirectory, _fileName), FileMode.Append, FileAccess.Write, FileShare.ReadWrite));
        }

        protected void HandleException(Exception ex)
        {
        }


        /// <summary>
        /// Выводит информацию в лог.
        /// </summary>
        /// <param name="str">Строка для вывода.</param>
        public void WriteToLog(string str)
        {
            // Locks the singleton so lines from different threads do not interleave and a rotation
            // runs only once.
            lock(this)
            {
                try
                {
                    // The size comes from the file on disk and is read before this line is
                    // written, so a file can exceed _logFileSize by one line before the next write
                    // rotates it.
                    FileInfo logFileInfo = new FileInfo(Path.Combine(_fileDirectory, _fileName));

                    // The first write in the process opens or appends to the file without
                    // rotating, whatever its size.
                    if (_currentLogFile == null)
                    {
                        OpenLogFile();
                    }
                    else if (logFileInfo.Length > _logFileSize)
                    {
                        OpenLogFile();
                    }

                    _currentLogFile.Write(DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToLongTimeString() + " ");
                    _currentLogFile.Write("[" + Thread.CurrentThread.ManagedThreadId.ToString() + "] ");
                    _currentLogFile.WriteLine(str);
                    // Each line is flushed so it reaches the disk at once and is visible to other
                    // readers sharing the file.
                    _currentLogFile.Flush();
                }
                catch (Exception ex)
                {
                    // HandleException has an empty body, so any failure here is dropped and never
                    // reaches the caller.
                    HandleException(ex);
                }
            }
        }

        protected void TruncateLogFilesHistory()
        {
            try
            {
                DirectoryInfo logDir = new DirectoryInfo(_fileDirectory);
                // Matches every file whose name starts with _fileName, including the timestamped
                // ones.
                FileInfo[] logFiles = logDir.GetFiles(_fileName + "*");
                if (logFiles == null)
                    return;

                if (logFiles.Length > _logHistoryFiles)
                {
                    System.Array.Sort(logFiles, new FileInfoComparer());

                    // Deletes the oldest Length - _logHistoryFiles files; with a history of 3 and
                    // 5 matches, indexes 0 and 1 are removed.
                    for (int i = 0; i < logFiles.Length-_logHistoryFiles; i++)
                    {
                        FileInfo file = logFiles[i];
                        file.Delete();
                    }
                }
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        public static ILog GetLogger(string loggerName)
        {
            // Returns a fresh ILog each time; an instance holds only its name, so nothing is
            // cached.
            return new ILog(loggerName);
        }
    }
}
