// Stand-in for the diagnostics library's exception handling (Obrotro.Diagnostics.ExceptionHandler,
// outside code): the text that an exception is logged with.
using System;
using System.Text;

namespace Obrotro.Diagnostics.ExceptionHandler
{
    /// <summary>
    /// Describes an exception for a log: its type and message, then each inner exception, then the
    /// stack of the outer one.
    /// </summary>
    public static class ExceptionText
    {
        public static string Format(Exception exception)
        {
            StringBuilder text = new StringBuilder();
            for (Exception e = exception; e != null; e = e.InnerException)
            {
                if (e != exception)
                {
                    text.Append(" ---> ");
                }
                text.Append(e.GetType().FullName).Append(": ").Append(e.Message);
            }
            if (exception.StackTrace != null)
            {
                text.Append(Environment.NewLine).Append(exception.StackTrace);
            }
            return text.ToString();
        }
    }
}
