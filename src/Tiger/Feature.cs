/*
 * Holds a feature's id, its display name (the id unless changed) and an on/off flag with a UTC
 * expiry that defaults to never. Enabled and Status both compare the expiry with the current UTC
 * time, checking the flag first.
 */
using System;

namespace Tiger
{
	/// <summary>One licensed feature: on when enabled and not past its expiry date.</summary>
	public class Feature
	{
		public string id;
		public string name;
		public bool enabled;
		private DateTime _ExpiryDate = DateTime.MaxValue;

		public Feature(string id)
		{
			this.id = id;
			name = id;
		}

		public DateTime ExpiryDate
		{
			get { return _ExpiryDate; }
			set { _ExpiryDate = value; }
		}

		public bool Enabled()
		{
			return enabled && DateTime.UtcNow < _ExpiryDate;
		}

		public void Set(bool enabled, DateTime expiryDateUtc)
		{
			this.enabled = enabled;
			_ExpiryDate = expiryDateUtc;
		}

		public string Status()
		{
			if (!enabled)
				return Language.Disabled;
			if (DateTime.UtcNow >= _ExpiryDate)
				return Language.Expired;
			return Language.Enabled;
		}
	}
}
