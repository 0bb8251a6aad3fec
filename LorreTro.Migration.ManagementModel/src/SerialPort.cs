namespace LorreTro.Migration.ManagementModel
{
    /// <summary>
    /// A guest's serial port.
    /// </summary>
    public sealed class SerialPort
    {
    }
}
