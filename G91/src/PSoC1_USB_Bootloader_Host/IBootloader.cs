using System.Linq;

namespace PSoC1_USB_Bootloader_Host 
{
    /// <summary>
    ///    IBootloader class description:
    ///    This interface provides the following functionality:
    ///    1.  Programs firmware given a .cyacd file and the USB device path of a PSoC device that is in 
    ///        bootloader mode.
    ///    2.  This interface also defines the way to control the behaviour of the host applications through
    ///        events.
    ///    
    /// </summary>
    public enum Packets { IN, OUT };
    /// <summary>
    /// Members are declared in the order an update runs, so their values 0 to 5 follow that order;
    /// inserting or reordering members shifts every later value.
    /// </summary>
    public enum Steps 
    {    
        PARSEDDLD,
        CONNECTTOUSB,
        ENTERBOOTLOADER,
        PROGRAM,
        EXITBOOTLOADER,
        DISCONNECTFROMUSB
    };
    public interface IBootloader
    {
        /// <summary>
        /// The meaning of the int result is left to implementations; per-step progress arrives
        /// through OnStatusChange.
        /// </summary>
        int UpdateFirmware(string filePath, string devicePath);

        /// <summary>
        /// Handler for status change updates.
        /// Usage: The bootloader updates the host application on completion of each stage.
        /// The status passed through this handler would be used to increment the progress bar.
        /// There would be in all 6 steps. Any step can fail.
        /// Steps:
        ///     1. Parsing of DLD file
        ///     2. Connecting to USB device
        ///     3. Entering Bootloader
        ///     4. Programming
        ///     5. Exiting Bootloader
        ///     6. Disconnecting from USB device
        /// </summary>
        event UpdatingStatusHandler OnStatusChange;


        /// <summary>
        /// Handles updates about packet status.
        /// Usage: The application can use this handler to display the outgoing packets and the 
        /// IN (reply) packets received from the device.
        /// The data passed to the handler is the Bytes array.
        /// First Parameter: TYPE = [IN/OUT]
        /// Second Parameter: data = [byte[]]
        /// </summary>
        event UpdatingPacketsHandler OnSendPacket;


    }

    public delegate void UpdatingPacketsHandler(Packets packet, byte[] data);
    /// <summary>
    /// result is untyped: handlers must cast each item, and nothing here fixes how many items come
    /// with a step.
    /// </summary>
    public delegate void UpdatingStatusHandler(Steps STEP, object[] result);
}
