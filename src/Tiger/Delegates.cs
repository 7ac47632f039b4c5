/*
 * Declares the event handler signatures for calibration, connection, delete, snapshot, feature and
 * form-update events; each takes a sender and an event-args object.
 */
namespace Tiger {
    // disable compiler warnings for unused variables.
    #pragma warning disable 0067
    #pragma warning disable 0169

    public delegate void CalibrationEventHandler(object sender, CalibrationEventArgs e);
    public delegate void ConnectEventHandler(object sender, ConnectEventArgs e);
    /// <summary>
    /// DeleteEventHandler and SnapShotEventHandler take ConnectEventArgs rather than a type of
    /// their own.
    /// </summary>
    public delegate void DeleteEventHandler(object sender, ConnectEventArgs e);
    public delegate void DeleteSnapshotEventHandler(object sender, DeleteSnapshotEventArgs e);
    public delegate void FeatureEventHandler(object sender, FeatureEventArgs e);
    public delegate void FormFeatureUpdateEventHandler(object sender, FormFeatureUpdateEventArgs e);
    public delegate void SnapShotEventHandler(object sender, ConnectEventArgs e);
}
