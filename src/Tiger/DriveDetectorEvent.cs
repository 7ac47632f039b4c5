namespace Tiger
{
    /// <summary>
    /// Defines the params of the drive detector event.
    /// </summary>
    public  delegate void DriveDetectorEventHandler(object sender, DriveDetectorEventArgs e);

    /// <summary>Data of a device arrival or removal; the handlers read nothing from it.</summary>
    public class DriveDetectorEventArgs : System.EventArgs
    {
    }
}
