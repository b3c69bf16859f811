namespace ralsalio.prinora.api
{
	/// <summary>Define which log levels must be received by a listener.</summary>
	public enum LogLevel {
		/// <summary>the listener will receive only the critical errors.</summary>
		CRITICAL,
		/// <summary>the listener will receive the critical errors and the warnings.</summary>
		WARNING,
		/// <summary>the listener will receive the critical errors, the warnings and some informations.</summary>
		INFORMATION,
		/// <summary>the listener will receive all the available log messages.</summary>
		DEBUG
	}	
}
