/*
 * Four logging levels, valued 0 to 3 in the order None, Error, Warning, Message.
 */
namespace UltimatePooling
{
    public enum LogLevel
    {
        None,
        Error,
        Warning,
        Message
    }
}
