/*
 * Shows a licence text for review: the device IRN, its creation date, and a list of features with
 * their enabled or disabled status. LoadLicence clears the page and parses the text line by line
 * as key=value pairs. It fills the labels and list, and it reports the outcome as a string instead
 * of throwing. Clear resets everything, and the constructor also runs it to drop the designer's
 * sample rows.
 */
using System;
using System.Windows.Forms;

namespace ctlFeatureUpdate
{
    public partial class ctlReviewPage : UserControl
    {
        public ctlReviewPage()
        {
            InitializeComponent();
            columnHeader1.Text = Tiger.Language.Feature_Name;
            columnHeader2.Text = Tiger.Language.Status;
            label4.Text = Tiger.Language.When_Created;
            label1.Text = "IRN";
            Clear();
        }

        public void Clear()
        {
            listViewFeatures.Items.Clear();
            labelSerialNo.Text = "";
            labelWhenCreated.Text = "";
        }

        public string LoadLicence(string licenceFile, string serialNo) 
        {
            string ret = "OK"; 
            try
            {
                Clear();
                // Splitting on CR and LF separately leaves empty entries between them. Those
                // entries, and any line without exactly one '=', fail the length check below and
                // are skipped.
                string[] lines = licenceFile.Split("\r\n".ToCharArray());
                int i = 0;
                foreach (string line in lines)
                {
                    i++;
                    string[] fields = line.Split("=".ToCharArray());
                    if (fields.Length == 2)
                    {
                        switch (fields[0])
                        {
                            case "SerialNo":
                                // A SerialNo that differs from the expected device aborts the
                                // load, and any labels already filled stay until the next Clear.
                                if (fields[1] != serialNo)
                                {
                                    throw new Exception("Incorrect IRN");
                                }
                                labelSerialNo.Text = fields[1];
                                break;
                            case "WhenCreated":
                                labelWhenCreated.Text = fields[1];
                                break;
                            case "Feature":
                                // A feature value needs at least three '|'-separated parts. The
                                // second is the name, and the third is the status, where only "1"
                                // means enabled. The first part is not read, so "a|Logging|1"
                                // lists Logging as Enabled.
                                String[] fields2 = fields[1].Split("|".ToCharArray());
                                if (fields2.Length < 3) throw new Exception("Invalid feature definition");
                                string[] sa = new string[2];
                                sa[0] = fields2[1];
                                sa[1] = fields2[2] == "1" ? Tiger.Language.Enabled : Tiger.Language.Disabled;
                                // Features named Demo, in any letter case, are parsed but not
                                // listed.
                                if (!fields2[1].Equals("Demo", StringComparison.CurrentCultureIgnoreCase))
                                {
                                    ListViewItem item = new ListViewItem(sa, -1);
                                    listViewFeatures.Items.Add(item);
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }
                // Both required keys are checked only after the whole text is read, so their order
                // in the file does not matter.
                if (labelSerialNo.Text == "")
                {
                    throw new Exception("Missing IRN");
                }
                if (labelWhenCreated.Text == "")
                {
                    throw new Exception("Missing creation date");
                }
            }
            catch (Exception e)
            {
                // Every failure, including a null licence text, comes back as "ERROR: " plus the
                // message, while success returns "OK".
                ret = "ERROR: " + e.Message;
            }
            return ret;
        }
       
    }
}
