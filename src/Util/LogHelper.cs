namespace Garmelia.Robot.Util
{
    public static class LogHelper
    {
        private static readonly string logFilePath = Path.Combine(AppContext.BaseDirectory, "error.log");
        private static readonly object fileLock = new object();

        public static void WriteError(string message)
        {
            lock (fileLock)
            {
                File.AppendAllText(logFilePath, $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {message}{Environment.NewLine}");
            }
        }
    }
}
