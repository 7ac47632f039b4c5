/*
 * Dialog that hosts a feature-management user control and passes serial number, login and password
 * through to it; on load it seeds the login and password from values held in Global.
 */
using System;
using System.Windows.Forms;

namespace Tiger
{
	public partial class FormFeatureManage : Form
	{
		public FormFeatureManage()
		{
			InitializeComponent();
		}

		#region Members

		private string _SerialNo;

		#endregion
		#region Properties

		/// <summary>
		/// There is no local storage here: reads and writes go straight to the embedded control.
		/// </summary>
		public string SerialNo
		{
			get
			{
				return ucFeatureManage1.SerialNo;
			}
			set
			{
				ucFeatureManage1.SerialNo = value;
			}
		}

		public string Login
		{
			get
			{
				return ucFeatureManage1.Login;
			}
			set
			{
				ucFeatureManage1.Login = value;
			}
		}

		public string Password
		{
			get
			{
				return ucFeatureManage1.Password;
			}
			set
			{
				ucFeatureManage1.Password = value;
			}
		}


		#endregion
		#region Events


		private void FormFeatureManage_Load(object sender, EventArgs e)
		{
			Login = Global.FeatureManageLogin;
			Password = Global.FeatureManagePassword;
		}

		#endregion
	}
}
