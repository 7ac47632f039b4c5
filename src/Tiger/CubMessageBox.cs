using System.Windows.Forms;

namespace Tiger
{
	/// <summary>
	/// The program's message box. When AutoAnswer is set (tests, unattended runs) it logs the
	/// text and returns that answer instead of waiting for a person.
	/// </summary>
	public static class CubMessageBox
	{
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(CubMessageBox));

		public static DialogResult? AutoAnswer;

		public static DialogResult Show(string text)
		{
			return Show(text, Application.ProductName, MessageBoxButtons.OK);
		}

		public static DialogResult Show(string text, string caption)
		{
			return Show(text, caption, MessageBoxButtons.OK);
		}

		public static DialogResult Show(string text, string caption, MessageBoxButtons buttons)
		{
			if (AutoAnswer.HasValue)
			{
				log.Info(caption + ": " + text + " -> " + AutoAnswer.Value);
				return AutoAnswer.Value;
			}
			return MessageBox.Show(text, caption, buttons);
		}
	}
}
