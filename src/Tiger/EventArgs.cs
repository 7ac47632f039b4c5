using System;

namespace Tiger
{
	/// <summary>
	/// Event data passed through TEvent; Source and Category are fixed at construction, while From
	/// and To start empty and may be set later.
	/// </summary>
	public class TEventArgs : EventArgs
	{
		public enum EventSource
		{
			UNKNOWN,
			MAIN
		}

		public enum EventCategory
		{
			UNKNOWN,
			ERROR,
			WARNING,
			INFO,
			STATE
		};

		private EventCategory _Category;
		private EventSource _Source;
		private string message;
		private string from;
		private string to;

		/// <summary>
		/// Leaves Source and Category as UNKNOWN, so subscribers filtering by category will not
		/// match these events.
		/// </summary>
		public TEventArgs(string message)
		{
			_Category = EventCategory.UNKNOWN;
			_Source = EventSource.UNKNOWN;
			
			this.message = message;
			from = "";
			to = "";
		}
		public TEventArgs(EventSource source, EventCategory category, string message)
		{
			_Source = source;
			_Category = category;
			this.message = message;
			from = "";
			to = "";
		}

		// Accessor functions
		public EventSource Source
		{
			get
			{
				return _Source;
			}
		}
		public EventCategory Category
		{
			get
			{
				return _Category;
			}
		}

		public string Message
		{
			get
			{
				return message;
			}
		}
		public string From
		{
			get
			{
				return from;
			}
			set
			{
				from = value;
			}
		}
		public string To
		{
			get
			{
				return to;
			}
			set
			{
				to = value;
			}
		}
	}

	public delegate void TEventHandler(TEventArgs args);
	/// <summary>
	/// The base event class
	/// Allows for other publishers who have no interest in the message content
	/// to pass pre-grouped messages amongst subscribers who are able to make sense of
	/// the message categories they are interested in
	/// </summary>
	public class TEvent
	{
		public event TEventHandler Notify;
		/// <summary>
		/// With no subscribers the call does nothing; each subscriber receives the same args
		/// instance, so a change to From or To is seen by later subscribers.
		/// </summary>
		public void Raise(TEventArgs args)
		{
			if(Notify != null)
			{
				Notify(args);
			}
		}

	}
}
