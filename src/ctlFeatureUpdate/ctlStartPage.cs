/*
 * First page of the licence retrieval flow: it shows the device being licensed and lets the user
 * choose a file or a server as the licence source, with the designer checking the server option by
 * default.
 */
using System.Windows.Forms;

namespace ctlFeatureUpdate
{
    public partial class ctlStartPage : UserControl
    {
        public ctlStartPage()
        {
            InitializeComponent();
            radioButtonFile.Text = Tiger.Language.From_File;
            radioButtonServer.Text = Tiger.Language.From_Server;
            label1.Text = Tiger.Language.Please_select_where_to_get_the_licence_file_from;
            labelSerialNo.Text = Tiger.Language.Retrieve_licence;
        }

        public void Init(string serialNo)
        {
            // Retrieve_licence serves as a prefix, so the serial number is appended to it
            // directly.
            labelSerialNo.Text = Tiger.Language.Retrieve_licence + serialNo;
        }

        /// <summary>
        /// Returns "FILE" or "SERVER". "NONE" is reached only when neither radio button is checked.
        /// </summary>
        public string Selected()
        {
            if (radioButtonFile.Checked)
            {
                return "FILE";
            }
            if (radioButtonServer.Checked)
            {
                return "SERVER";
            }
            return "NONE";
        }
    }
}
