namespace AlviRel.Agent
{
	/// <summary>
	/// encapsulates various severity levels that can be used when reporting an error.
	/// </summary>
	public enum ErrorSeverityLevel : int
	{
		/// <summary>
		/// Used to report Informational Errors - this will not log any snapshots in the controller
		/// </summary>
		INFO,

		/// <summary>
		/// Used to report Warning Errors - this will log snapshots in the controller
		/// </summary>
		WARNING,

		/// <summary>
		/// Used to report Critical Errors - this will log snapshots in the controller
		/// as well as search for related business transactions
		//  to correlate the error to in furture business transactions errors for this App.
		/// </summary>
		CRITICAL,
	}


}
