namespace PelraTro.LogSevice;

/// <summary>
/// Higher values mean more severe; a level logs itself and everything above it.
/// </summary>
public enum LoggingLevel : long
{
    Trace = 1L,           /* !< \brief Trace logging level - log all messages and errors */
    Debug = 2L,          /* !< \brief Debug logging level - log all messages and errors */
    Info = 3L,         /* !< \brief Informational logging level - log all messages, warnings and errors */
    Warn = 4L,          /* !< \brief Warning logging level - log errors and warnings only */
    Error = 5L,         /* !< \brief Error logging level - log errors only */
    Fatal = 6L         /* !< \brief Fatal logging level - log fatal errors only */
}
