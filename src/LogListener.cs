using System;

namespace ralsalio.prinora.api
{
	/// <summary>Local log message listener.</summary>
    public interface LogListener
    {
        /// <summary>Show a message.</summary>
        void ShowMessage(LogLevel i__MessageLevel, String i__Message);
    }
}
