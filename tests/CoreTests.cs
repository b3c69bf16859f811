/*
 * Exercises Core directly. It covers construction from an ASCII configuration block, log-level
 * filtering, parameter reads and writes, the device list taken from STUB/DEVICES, device listener
 * registration, calibration, UI commands, Close, and the typed exceptions for failures. Each test
 * gets its own Recorder log, passed to Recorder.NewCore. Device tests keep an order of registering
 * listeners, then InitializeDevice, then acting, since calibration fails on a device not yet
 * initialized and CloseDevice fails on one already closed.
 */
using System;
using ralsalio.prinora.api;
using Xunit;

namespace ralsalio.prinora.api.Tests
{
    public class CoreTests
    {
        /// <summary>
        /// Serves as the core's log listener, and in one test also as a device listener.
        /// </summary>
        private readonly Recorder log = new Recorder();

        [Fact]
        public void CoreStartsAndFiltersLogsByLevel()
        {
            Recorder.NewCore(log, LogLevel.INFORMATION, "STUB/DEVICES=SIM-1\n");
            // With the same configuration, INFORMATION lets the start message through while
            // WARNING filters it out, so quiet stays empty.
            Recorder quiet = new Recorder();
            Recorder.NewCore(quiet, LogLevel.WARNING, "STUB/DEVICES=SIM-1\n");

            Assert.Contains("INFORMATION core started", log.Logs);
            Assert.Empty(quiet.Logs);
        }

        [Fact]
        public void CoreRefusesANullOrBadConfiguration()
        {
            // The constructor is called directly because NewCore cannot pass a null block; null
            // raises a plain Exception rather than CoreInitializationException.
            Exception none = Assert.Throws<Exception>(() => new Core(log, LogLevel.DEBUG, null));
            CoreInitializationException bad = Assert.Throws<CoreInitializationException>(
                () => Recorder.NewCore(log, LogLevel.DEBUG, "A=1\n\nno equals sign\n"));

            Assert.Equal("Configuration block is null", none.Message);
            Assert.Equal("invalid configuration line 3", bad.getErrorMessage());
            Assert.Contains("WARNING invalid configuration line 3", log.Logs);
        }

        [Fact]
        public void ParametersComeFromTheConfigurationAndSetParameter()
        {
            // A line may end in \r\n. The later SetParameter replaces the configured 40 with 50,
            // and SetParameter can also add a key absent from the configuration.
            Core core = Recorder.NewCore(log, LogLevel.DEBUG, "OPTION/TOOLS_QUALITY=40\r\n");
            core.SetParameter("OPTION/MANAGE_TOO_BRIGHT", "1");
            core.SetParameter("OPTION/TOOLS_QUALITY", "50");

            Assert.Equal("50", core.GetParameter("OPTION/TOOLS_QUALITY"));
            Assert.True(core.HasParameter("OPTION/MANAGE_TOO_BRIGHT"));
            Assert.False(core.HasParameter("OPTION/NONE"));
            // Reading a missing key throws with the key in the message instead of returning null,
            // and an empty key is refused on set.
            ParameterErrorException e = Assert.Throws<ParameterErrorException>(() => core.GetParameter("OPTION/NONE"));
            Assert.Contains("OPTION/NONE", e.getErrorMessage());
            Assert.Throws<ParameterErrorException>(() => core.SetParameter("", "1"));
        }

        [Fact]
        public void DevicesListFollowsStubDevices()
        {
            // The comma-separated value becomes the list in order, and GetDevicesList follows
            // later changes to the parameter, down to an empty list.
            Core core = Recorder.NewCore(log, LogLevel.DEBUG, "STUB/DEVICES=SIM-1,SIM-2");

            Assert.Equal(new[] { "SIM-1", "SIM-2" }, core.GetDevicesList());
            core.SetParameter("STUB/DEVICES", "");
            Assert.Empty(core.GetDevicesList());
        }

        [Fact]
        public void DeviceListenersAreToldOfOpenAndClose()
        {
            Core core = Recorder.NewCore(log, LogLevel.DEBUG, "STUB/DEVICES=SIM-1,SIM-2");
            Recorder devices = new Recorder();
            core.RegisterDeviceStateListener(devices);

            core.InitializeDevice("SIM-2");
            core.CloseDevice("SIM-2");
            core.UnregisterDeviceStateListener(devices);
            // Once unregistered, the listener hears nothing of SIM-1, so only SIM-2's open and
            // close are recorded.
            core.InitializeDevice("SIM-1");

            Assert.Equal(new[] { "SIM-2 CONNECTED", "SIM-2 DISCONNECTED" }, devices.Devices);
            // An unknown id and a repeated close raise different exception types, and null
            // listeners raise a plain Exception.
            Assert.Throws<DeviceEnumerationFailedException>(() => core.InitializeDevice("SIM-3"));
            Assert.Throws<DeviceErrorException>(() => core.CloseDevice("SIM-2"));
            Assert.Throws<Exception>(() => core.RegisterDeviceStateListener(null));
            Assert.Throws<Exception>(() => core.UnregisterDeviceStateListener(null));
        }

        [Fact]
        public void UnregisterRemovesEveryRegistrationOfAListener()
        {
            Core core = Recorder.NewCore(log, LogLevel.DEBUG, "STUB/DEVICES=SIM-1");
            Recorder devices = new Recorder();
            core.RegisterDeviceStateListener(devices);
            // Registering twice and unregistering once leaves no registration.
            core.RegisterDeviceStateListener(devices);

            core.UnregisterDeviceStateListener(devices);
            core.InitializeDevice("SIM-1");

            Assert.Empty(devices.Devices);
        }

        [Fact]
        public void AListenerMayUnregisterItselfWhileTold()
        {
            Core core = Recorder.NewCore(log, LogLevel.DEBUG, "STUB/DEVICES=SIM-1");
            Leaver leaver = new Leaver { Core = core };
            Recorder devices = new Recorder();
            core.RegisterDeviceStateListener(leaver);
            core.RegisterDeviceStateListener(devices);

            // Leaver removes itself during its first notification, so the second InitializeDevice
            // reaches only devices. Re-initializing an open device reports CONNECTED again.
            core.InitializeDevice("SIM-1");
            core.InitializeDevice("SIM-1");

            Assert.Equal(1, leaver.Told);
            Assert.Equal(new[] { "SIM-1 CONNECTED", "SIM-1 CONNECTED" }, devices.Devices);
        }

        [Fact]
        public void CalibrationNeedsAnInitializedDevice()
        {
            Core core = Recorder.NewCore(log, LogLevel.INFORMATION, "STUB/DEVICES=SIM-1");
            core.RegisterDeviceStateListener(log);

            // Calibration before InitializeDevice throws. Afterwards it reports CONNECTED to
            // listeners a second time and logs at INFORMATION.
            Assert.Throws<DeviceErrorException>(() => core.ForceDeviceCalibration("SIM-1"));
            core.InitializeDevice("SIM-1");
            core.ForceDeviceCalibration("SIM-1");

            Assert.Equal(new[] { "SIM-1 CONNECTED", "SIM-1 CONNECTED" }, log.Devices);
            Assert.Contains("INFORMATION device SIM-1 calibrated", log.Logs);
        }

        [Fact]
        public void UICommandsReachTheDevice()
        {
            Core core = Recorder.NewCore(log, LogLevel.INFORMATION, "STUB/DEVICES=SIM-1");
            core.InitializeDevice("SIM-1");

            core.SetDeviceUI("SIM-1", "LED_GREEN");

            Assert.Contains("INFORMATION device SIM-1 UI: LED_GREEN", log.Logs);
            // An empty UI command is a parameter error.
            Assert.Throws<ParameterErrorException>(() => core.SetDeviceUI("SIM-1", ""));
        }

        [Fact]
        public void CloseTellsDeviceAndAcquisitionListeners()
        {
            Core core = Recorder.NewCore(log, LogLevel.DEBUG, "STUB/DEVICES=SIM-1");
            Recorder devices = new Recorder(), acquisition = new Recorder();
            core.RegisterDeviceStateListener(devices);
            core.InitializeDevice("SIM-1");
            Acquisition acq = core.CreateAcquisition(new AcquisitionDescriptor(AcquisitionType.SLAP_ALL), "SIM-1");
            acq.RegisterAcquisitionStateListener(acquisition);
            acq.RegisterItemStateListener(acquisition);
            acq.RegisterLiveListener(acquisition);

            // Close calls Closing once per registration: once on the device side and three times
            // on the recorder registered as acquisition, item and live listener. The next
            // InitializeDevice adds no entry, so Close drops the device listeners, yet the device
            // can still be initialized.
            core.Close();
            core.InitializeDevice("SIM-1");

            Assert.Equal(1, devices.Closings);
            Assert.Equal(new[] { "SIM-1 CONNECTED" }, devices.Devices);
            Assert.Equal(3, acquisition.Closings);
        }

        [Fact]
        public void NativeErrorsArriveAsTypedExceptions()
        {
            Core core = Recorder.NewCore(log, LogLevel.WARNING, "STUB/DEVICES=SIM-1");

            // ThrowsAny accepts subclasses, and IsType then fixes the exact type; at WARNING level
            // the unknown-device message is the only log entry.
            DeviceErrorException e = Assert.ThrowsAny<DeviceErrorException>(() => core.InitializeDevice("nope"));

            Assert.IsType<DeviceEnumerationFailedException>(e);
            Assert.Contains("nope", e.getErrorMessage());
            Assert.Equal(new[] { "WARNING unknown device nope" }, log.Logs);
            // The core stays usable after the failed call.
            core.InitializeDevice("SIM-1");
            Assert.Equal("no scanner", new DeviceErrorException("no scanner").getErrorMessage());
        }
    }
}
