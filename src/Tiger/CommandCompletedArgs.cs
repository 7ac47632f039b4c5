/*
 * Event data that carries the integer result code of a completed command, which can be read
 * through ResultCode.
 */
using System;

namespace Tiger
{

	public class CommandCompletedArgs : EventArgs
	{
		private int _resultCode;

		public CommandCompletedArgs(int resultCode)
		{
			_resultCode = resultCode;
		}

		public int ResultCode
		{
			get{return _resultCode;}
		}
	}
}
