/*
 * Shows the datalog sessions parsed from an instrument's raw bytes, mirrors them as child nodes of
 * a tree node, and offers deletion. Init must run before display and fills the shared _sessions
 * list, which the list view, the Sessions property and the delete menus all read. "Delete all"
 * takes one of two paths: in snapshot mode it removes the snapshot's datalog file at once;
 * otherwise it starts an asynchronous instrument command whose completion handler clears the
 * views. SetSnapshot must follow Init, because Init turns snapshot mode off; it builds one menu
 * item per session. Choosing one rewrites the snapshot file without that session, then reloads it
 * and calls Init and SetSnapshot again.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.IO;
using Configuration;
using log4net;

namespace Tiger
{
  public partial class UCSessions : UserControl
  {
    private static readonly ILog log = LogManager.GetLogger(typeof(UCSessions));
    private Instrument _Instrument;
    private ArrayList _sessions = new ArrayList();
    private bool _Online;
    private TreeNode _tn;
    private string _keyPrefix;
    private bool _snapshot;
    private string _snapshot_id;
    #region Init
    /// <summary>
    /// Initialise the session list
    /// This method must be called before the control is displayed
    /// </summary>
    public void Init(Instrument instrument, byte[] bdata, bool online, TreeNode tn, string keyPrefix)           
    {
      // Each Init turns snapshot mode off, so a caller showing a snapshot must call SetSnapshot
      // after Init.
      _snapshot = false;
      _Instrument = instrument;
      ctlHeader.Init (Language.Datalog_Sessions, _Instrument.SerialNo);
      listViewSessions.Items.Clear();
      _sessions.Clear();
      _keyPrefix = keyPrefix;
      _tn = tn;
      _Online = online;
      // InhibitSetup disables "Delete all" and hides "Delete Session" whatever the online flag is.
      // Otherwise, for example, online gives an enabled "Delete all" and a hidden "Delete
      // Session", and offline gives the reverse.
      if (instrument.Status.InhibitSetup)
      {
        deleteToolStripMenuItem.Enabled = false;
        deleteSessionToolStripMenuItem.Visible = false;
      }
      else
      {
        deleteToolStripMenuItem.Enabled = _Online;
        deleteSessionToolStripMenuItem.Visible = !_Online;
      }
      // Load the sessions into the list view
      if (bdata != null)
      {
        // ASCII decoding turns any byte above 127 into '?'.
        string datalogString = System.Text.Encoding.ASCII.GetString(bdata);
        _sessions.Clear();
        _sessions.AddRange(Session.GetSessions(datalogString, false));
        foreach (Session session in _sessions)
        {
          // The item's key and text are both the session number; the sub-items follow the column
          // order Zone, Start Date, Gas.
          ListViewItem lvi = listViewSessions.Items.Add(session.sessionNo, session.sessionNo, null);
          lvi.SubItems.Add(session.zoneName);
          lvi.SubItems.Add(session.startTime.ToString());
          lvi.SubItems.Add(session.gases);
          if (tn != null)
          {
            // The node key uses session.index, not the session number: prefix "A" and index 3 give
            // "A,3". Init never clears tn, so callers clear it first, as DeleteSession does.
            tn.Nodes.Add(keyPrefix + "," + session.index, Language.Session + " " + session.sessionNo);
          }
        }
      }
    }
    #endregion
    public UCSessions()
    {
      InitializeComponent();
      chSessionNo.Text = Language.Session_No;
      chStartDate.Text = Language.Start_Date;
      chGas.Text = Language.Gas;
      chZone.Text = Language.Zone;
      menuToolStripMenuItem.Text = Language.Menu;
      deleteToolStripMenuItem.Text = Language.Delete_all_Datalogs;
      deleteSessionToolStripMenuItem.Text = Language.Delete_Session;
    }

    public ArrayList Sessions
    {
      get { return _sessions; }
    }

    #region Menu Stuff
    private void DeleteFromInstrument()
    {
      DialogResult dr;
      if (_snapshot)
      {
        dr = CubMessageBox.Show(Language.Confirm_delete_from_snapshot, Language.Confirm_Delete, MessageBoxButtons.YesNo);
      }
      else
      {
        dr = CubMessageBox.Show(Language.Confirm_delete_from_instrument, Language.Confirm_Delete, MessageBoxButtons.YesNo);
      }
      if (dr == DialogResult.Yes)
      {
        // The snapshot file sits at SnapshotsRoot/<id>/datalog.isd. It and both views are cleared
        // synchronously, with no instrument command.
        if (_snapshot)
        {
          //Delete Datalog file from Snapshot folder
          string myfilename = Folders.SnapshotsRoot(_Instrument.SerialNo);
          myfilename = System.IO.Path.Combine(myfilename, _snapshot_id);
          myfilename = System.IO.Path.Combine(myfilename, "datalog.isd");
          if (System.IO.File.Exists(myfilename))
          {
            System.IO.File.Delete(myfilename);
          }
          listViewSessions.Items.Clear();
          _sessions.Clear();
          if (_tn != null)
            _tn.Nodes.Clear();
        }
        else
        {
          // Subscribing before DatalogDeleteBegin means the completion cannot be missed. The GUI
          // stays locked until the handler unlocks it.
          Global.MyInstrument.DatalogDeleteCompleted += new CommandCompletedHandler(MyInstrument_DatalogDeleteCompleted);
          Global.MyInstrument.DatalogDeleteBegin();
          Global.FormMain.LockGUI();
        }
      }
    }

    private void MyInstrument_DatalogDeleteCompleted(object sender, CommandCompletedArgs args)
    {
      // Completion may arrive on a worker thread, so the handler re-enters itself on the UI thread
      // before touching controls.
      if (InvokeRequired)
      {
        Invoke(new CommandCompletedHandler(MyInstrument_DatalogDeleteCompleted), new object[] { sender, args });
        return;
      }
      // A new delegate instance still removes the handler, because delegates compare equal by
      // target and method. Removing it stops a later delete from running this handler twice.
      Global.MyInstrument.DatalogDeleteCompleted -= new CommandCompletedHandler(MyInstrument_DatalogDeleteCompleted);
      Global.FormMain.UnlockGUI();
      // A negative result code leaves the local datalogs and the views unchanged.
      if (args.ResultCode < 0)
      {
        CubMessageBox.Show(Language.Failed_Delete, Application.ProductName);
      }
      else
      {
        // All Ok - Delete the Datalogs
        Global.MyInstrument.DeleteDatalogs();
        listViewSessions.Items.Clear();
        _sessions.Clear();
        if (_tn != null)
          _tn.Nodes.Clear();
      }
    }
    #endregion

    private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
    {
      DeleteFromInstrument();
    }

    /// <summary>
    /// The dropdown is rebuilt from the current _sessions. Passing false only stores the flag and
    /// leaves the menus as they are.
    /// </summary>
    internal void SetSnapshot(bool snapshot, string id)
    {
      _snapshot = snapshot;
      if (_snapshot)
      {
        this.deleteSessionToolStripMenuItem.DropDownItems.Clear();
        
        this.deleteSessionToolStripMenuItem.Enabled = true;
        this.deleteSessionToolStripMenuItem.Visible = true;
        this.deleteToolStripMenuItem.Enabled = true;

        _snapshot_id = id;
        foreach (Session session in _sessions)
        {
          ToolStripMenuItem myitem = new ToolStripMenuItem();
          myitem.Name = Language.Session + session.sessionNo;
          myitem.Size = new System.Drawing.Size(152, 22);
          // The text "Session 5" (with a space) is what menuItem_Click compares against; Name has
          // no space.
          myitem.Text = Language.Session + " " + session.sessionNo;
          myitem.Click += new EventHandler(menuItem_Click);
          this.deleteSessionToolStripMenuItem.DropDownItems.Add(myitem);
        }
      }
    }

    private void menuItem_Click(object sender, EventArgs e)
    {
      foreach (Session session in _sessions)
      {
        // A ToolStripItem's ToString returns its Text. The first session whose built label matches
        // is deleted.
        if ((Language.Session + " " + session.sessionNo).Equals(sender.ToString()))
        {
          DeleteSession(session);
          return;
        }
      }
    }

    private void DeleteSession(Session session)
    {
      //Delete Datalog file from Snapshot folder
      string myfilename = Folders.SnapshotsRoot(_Instrument.SerialNo);
      myfilename = System.IO.Path.Combine(myfilename, _snapshot_id);
      myfilename = System.IO.Path.Combine(myfilename, "datalog.isd");
      bool delete_me = false;
      System.IO.StreamReader sr = null;
      System.IO.StreamWriter sw = null;
      try
      {
        sr = new System.IO.StreamReader(myfilename);
        if (System.IO.File.Exists(myfilename + ".tmp"))
          System.IO.File.Delete(myfilename + ".tmp");
        sw = new System.IO.StreamWriter(myfilename + ".tmp");

        // delete_me switches at each "Session," header, so a matching header and every following
        // line up to the next header are dropped. Example: with sessionNo "5", "Session,x,5" is
        // dropped and writing resumes at "Session,x,6". Lines before the first header are always
        // kept.
        while (!sr.EndOfStream)
        {
          string s = sr.ReadLine();
          if (s.StartsWith("Session,"))
          {
            string[] values = s.Split(new char[] { ',' });
            // A header with fewer than three fields leaves delete_me as it was.
            if (values.Length > 2)
            {
              string sno = values[2];
              if (session.sessionNo.Equals(sno))
                delete_me = true;
              else
                delete_me = false;
            }
          }
          if (!(delete_me))
            sw.WriteLine(s);
        }
        sr.Close();
        sw.Close();
        // The original is replaced by deleting it and copying the temp file over it, and the temp
        // file is then removed.
        System.IO.File.Delete(myfilename);
        System.IO.File.Copy(myfilename + ".tmp", myfilename);
        System.IO.File.Delete(myfilename + ".tmp");
      }
      catch (Exception e)
      {
        // Errors are logged and shown; the reload below still runs on whatever file is on disk.
        log.Error("Exception deleting session " + session.sessionNo, e);
        CubMessageBox.Show(Language.Failed_Delete + " - " + e.Message, Application.ProductName);
      }
      finally
      {
        if (sr != null)
          sr.Close();
        if (sw != null)
          sw.Close();
      }
      // The reload runs even after a failure, so the views show whatever file is now on disk.
      listViewSessions.Items.Clear();
      _sessions.Clear();
      if (_tn != null)
        _tn.Nodes.Clear();

      _Instrument.LoadDatalog(myfilename);
      Init(_Instrument, _Instrument.DatalogData, false, _tn, _keyPrefix);

      // SetSnapshot is applied again because Init just turned snapshot mode off; this also
      // rebuilds the per-session items.
      this.SetSnapshot(true, _snapshot_id);
    }

  }
}
