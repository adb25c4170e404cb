/*
 * Represents the outcome of a login attempt. The result is either an authenticated session holding
 * the credentials, token and user, or one of three shared failure instances that carry only a
 * status.
 */
namespace Quaranor.Core.Models
{
    using System;

    public class Session
    {
        public string Username { get; private set; }
        public string Password { get; private set; }
        public Statuses Status { get; private set; }
        public string Token { get; private set; }
        public User User { get; private set; }

        public bool IsAuthenticated => Status == Statuses.Authenticated;

        /// <summary>
        /// These are shared failure results, so test IsAuthenticated or Status rather than
        /// references, because a session rejected by the filter is a separate instance from
        /// UserNotAllowed.
        /// </summary>
        public static readonly Session InvalidUserNameOrPassword = new Session { Status = Statuses.InvalidUserNameOrPassword };
        public static readonly Session UserNotAllowed = new Session { Status = Statuses.UserNotAllowed };
        public static readonly Session CouldNotAuthenticateAtThisTime = new Session { Status = Statuses.CouldNotAuthenticateAtThisTime };

        private Session() {}

        public Session(string username, string password, string token, User user, Func<User, bool> userFilter = null)
        {
            // When the filter rejects the user, Status becomes UserNotAllowed and the username,
            // password, token and user all stay null.
            if (userFilter != null && !userFilter(user))
            {
                Status = Statuses.UserNotAllowed;
                return;
            }

            Username = username;
            Password = password;
            Token = token;
            User = user;
            Status = Statuses.Authenticated;
        }

        public enum Statuses
        {
            Authenticated,
            InvalidUserNameOrPassword,
            UserNotAllowed,
            CouldNotAuthenticateAtThisTime
        }
    }
}
