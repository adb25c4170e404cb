/*
 * JSON item for updating one notification's deleted and read flags. Setting a nullable flag keeps
 * the bool and also writes a lowercase string, and only that string is serialized. Equality and
 * hashing use the id and the two strings.
 */
using System;
using Newtonsoft.Json;

namespace Quaranor.Core.Api.Notifications
{
	public class NotificationUpdateBody : IEquatable<NotificationUpdateBody>
	{
		/// <summary>
		/// Backing fields let the JsonIgnore bool properties return what was set, while JSON
		/// carries the string form.
		/// </summary>
		private bool? _deleted;
		private bool? _read;

		[JsonProperty("id")]
		public long Id { get; set; }

		[JsonProperty("deleted")]
		public string DeletedString { get; private set; }

		[JsonIgnore]
		public bool? Deleted
		{
			get => _deleted;
			set
			{
				_deleted = value;

				// Null gives a null string, which the Ignore null handling in
				// NotificationUpdateInput.ToBody leaves out of the JSON.
				DeletedString = value?.ToString().ToLowerInvariant();
			}
		}

		[JsonProperty("read")]
		public string ReadString { get; private set; }

		[JsonIgnore]
		public bool? Read
		{
			get => _read;
			set
			{
				_read = value;

				ReadString = value?.ToString().ToLowerInvariant();
			}
		}

		public bool Equals(NotificationUpdateBody other)
		{
			if (other is null)
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			// Comparing the strings is enough, since each string is derived from its bool.
			return Id == other.Id && DeletedString == other.DeletedString && ReadString == other.ReadString;
		}

		public override bool Equals(object obj)
		{
			if (obj is null)
			{
				return false;
			}

			if (ReferenceEquals(this, obj))
			{
				return true;
			}

			if (obj.GetType() != GetType())
			{
				return false;
			}

			return Equals((NotificationUpdateBody)obj);
		}

		public override int GetHashCode()
		{
			// ReSharper disable NonReadonlyMemberInGetHashCode
			unchecked
			{
				var hashCode = Id.GetHashCode();
				hashCode = (hashCode * 397) ^ (DeletedString != null ? DeletedString.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (ReadString != null ? ReadString.GetHashCode() : 0);

				return hashCode;
			}
			// ReSharper restore NonReadonlyMemberInGetHashCode
		}
	}
}
