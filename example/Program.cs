/*
 * Runs one full capture from the command line. It reads example.cfg from the executable's folder,
 * builds a Core that logs through this class, initializes the first scanner reported and steps an
 * acquisition until it reports COMPLETED. Each round calls StartOrContinue and then CaptureImage,
 * printing state and prompt after each call. Images and templates are written only after the loop
 * has ended.
 */
using System;
using System.IO;
using ralsalio.prinora.api;

namespace ralsalio.prinora.api.Example
{
    /// <summary>
    /// Runs a SLAP_ALL acquisition on the first scanner and writes each best capture's image as PNG
    /// and each finger's ISO_19794_2_2005 template into the folder given as argument.
    /// </summary>
    class Program : LogListener
    {
        /// <summary>
        /// Core is given a Program instance as its log listener, so library messages arrive here
        /// and print as, for example, "[INFORMATION] text".
        /// </summary>
        public void ShowMessage(LogLevel i__MessageLevel, String i__Message)
        {
            Console.WriteLine("[" + i__MessageLevel + "] " + i__Message);
        }

        static void Main(string[] args)
        {
            // With no argument, this index throws before any device work starts.
            string output = args[0];
            Directory.CreateDirectory(output);
            byte[] config = File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "example.cfg"));
            Core core = new Core(new Program(), LogLevel.INFORMATION, config);

            string[] devices = core.GetDevicesList();
            Console.WriteLine("Scanners: " + string.Join(", ", devices));
            // An empty device list makes this index throw.
            core.InitializeDevice(devices[0]);

            AcquisitionDescriptor slaps = new AcquisitionDescriptor(AcquisitionType.SLAP_ALL);
            Acquisition acquisition = core.CreateAcquisition(slaps, devices[0]);
            while (acquisition.GetAcquisitionState() != AcquisitionState.COMPLETED)
            {
                acquisition.StartOrContinue();
                Console.WriteLine(acquisition.GetAcquisitionState() + ": " + acquisition.GetAcquisitionInformation());
                acquisition.CaptureImage();
                Console.WriteLine(acquisition.GetAcquisitionState() + ": " + acquisition.GetAcquisitionInformation());
            }

            // The same descriptor that drove the acquisition selects which best captures are
            // returned.
            BiometricData[] captures = acquisition.GetBestCaptures(slaps);
            for (int i = 0; i < captures.Length; i++)
            {
                string png = Path.Combine(output, "capture" + i + ".png");
                captures[i].GetImage().GetDotNetImage().Save(png, System.Drawing.Imaging.ImageFormat.Png);
                Console.WriteLine("Wrote " + png);
                foreach (BiometricItemType item in Enum.GetValues(typeof(BiometricItemType)))
                {
                    if (!captures[i].HasTemplate(item, TemplateFormat.ISO_19794_2_2005)) continue;
                    // The name comes from the item alone, so a later capture that holds the same
                    // item writes to the same file.
                    string template = Path.Combine(output, item + ".iso");
                    File.WriteAllBytes(template, captures[i].GetTemplate(item, TemplateFormat.ISO_19794_2_2005));
                    Console.WriteLine("Wrote " + template);
                }
            }

            core.Close();
        }
    }
}
