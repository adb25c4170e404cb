/*
 * Carries a password that Refit sends as a field named "password".
 */
using Refit;

namespace Quaranor.Core.Api.Session
{
	public class SessionPassword
	{
		[AliasAs("password")]
		public string Password { get; }

		public SessionPassword(string password)
		{
			Password = password;
		}
	}
}
