using System.Collections.Generic;
using System.Text;
using ralsalio.prinora.api;

namespace ralsalio.prinora.api.Tests
{
    /// <summary>Listens as a caller would, and records what each listener is told.</summary>
    public class Recorder : LogListener, DeviceStateListener, AcquisitionStateListener, ItemStateListener, LiveListener
    {
        public List<string> Logs = new List<string>();
        public List<string> Devices = new List<string>();
        public List<AcquisitionState> States = new List<AcquisitionState>();
        public List<List<ItemStateData>> Items = new List<List<ItemStateData>>();
        public List<LiveData> Frames = new List<LiveData>();
        public List<Image> FrameImages = new List<Image>();
        public int Closings;

        public static Core NewCore(Recorder log, LogLevel level, string config)
        {
            return new Core(log, level, Encoding.ASCII.GetBytes(config));
        }

        public void ShowMessage(LogLevel level, string message) { Logs.Add(level + " " + message); }
        public void StateChanged(string id, DeviceState state) { Devices.Add(id + " " + state); }
        public void StateChanged(AcquisitionState state) { States.Add(state); }
        public void StateChanged(List<ItemStateData> items) { Items.Add(items); }
        public void Live(AcquisitionDescriptor items, Image image, LiveData live) { FrameImages.Add(image); Frames.Add(live); }
        public void Closing() { Closings++; }
    }
}
