namespace Tiger
{
    /// <summary>
    /// Defines the params of the drive detector event.
    /// </summary>
    public  delegate void DriveDetectorEventHandler(object sender, DriveDetectorEventArgs e);
}
