/*
 * Test double for all five listener interfaces, whose callbacks append a formatted string or the
 * raw argument to a public list so tests can check order and content. NewCore and Open build cores
 * from ASCII configuration text. Open gives its core a separate Recorder as log, so acquisition
 * tests see only listener traffic. Leaver unregisters itself on its first callback; its Core or
 * Acquisition field has to be set before it is registered, as the callback uses it.
 */
using System.Collections.Generic;
using System.Text;
using ralsalio.prinora.api;

namespace ralsalio.prinora.api.Tests
{
    /// <summary>Listens as a caller would, and records what each listener is told.</summary>
    public class Recorder : LogListener, DeviceStateListener, AcquisitionStateListener, ItemStateListener, LiveListener
    {
        /// <summary>
        /// Entries read "LEVEL message", as formatted by ShowMessage.
        /// </summary>
        public List<string> Logs = new List<string>();
        /// <summary>
        /// Entries read "id STATE".
        /// </summary>
        public List<string> Devices = new List<string>();
        public List<AcquisitionState> States = new List<AcquisitionState>();
        public List<List<ItemStateData>> Items = new List<List<ItemStateData>>();
        public List<LiveData> Frames = new List<LiveData>();
        public List<Image> FrameImages = new List<Image>();
        /// <summary>
        /// Counts Closing calls over all registrations, so one object registered three ways counts
        /// three.
        /// </summary>
        public int Closings;

        public static Core NewCore(Recorder log, LogLevel level, string config)
        {
            return new Core(log, level, Encoding.ASCII.GetBytes(config));
        }

        /// <summary>A core with the initialized scanner SIM-1 and an acquisition that tells this recorder.</summary>
        public Acquisition Open(AcquisitionType type, string config = "")
        {
            // The config text follows the STUB/DEVICES line with no separator added, so each extra
            // line needs its own newline.
            Core core = NewCore(new Recorder(), LogLevel.DEBUG, "STUB/DEVICES=SIM-1\n" + config);
            core.InitializeDevice("SIM-1");
            Acquisition acq = core.CreateAcquisition(new AcquisitionDescriptor(type), "SIM-1");
            acq.RegisterAcquisitionStateListener(this);
            acq.RegisterItemStateListener(this);
            acq.RegisterLiveListener(this);
            return acq;
        }

        public void ShowMessage(LogLevel level, string message) { Logs.Add(level + " " + message); }
        public void StateChanged(string id, DeviceState state) { Devices.Add(id + " " + state); }
        public void StateChanged(AcquisitionState state) { States.Add(state); }
        public void StateChanged(List<ItemStateData> items) { Items.Add(items); }
        /// <summary>
        /// Kept as parallel lists, so FrameImages[i] belongs to Frames[i].
        /// </summary>
        public void Live(AcquisitionDescriptor items, Image image, LiveData live) { FrameImages.Add(image); Frames.Add(live); }
        public void Closing() { Closings++; }
    }

    /// <summary>Unregisters itself from the core or the acquisition the first time it is told anything.</summary>
    public class Leaver : DeviceStateListener, AcquisitionStateListener, ItemStateListener, LiveListener
    {
        public Core Core;
        public Acquisition Acquisition;
        public int Told;

        /// <summary>
        /// Told is incremented before unregistering, so it counts the call that removed the
        /// listener.
        /// </summary>
        public void StateChanged(string id, DeviceState state) { Told++; Core.UnregisterDeviceStateListener(this); }
        public void StateChanged(AcquisitionState state) { Told++; Acquisition.UnregisterAcquisitionStateListener(this); }
        public void StateChanged(List<ItemStateData> items) { Told++; Acquisition.UnregisterItemStateListener(this); }
        public void Live(AcquisitionDescriptor items, Image image, LiveData live) { Told++; Acquisition.UnregisterLiveListener(this); }
        public void Closing() { }
    }
}
