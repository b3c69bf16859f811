using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace ralsalio.prinora.api
{
    /// <summary>
    /// Wraps CoreInternal and sends native device-state and log callbacks to any number of managed
    /// listeners.
    /// </summary>
    public class Core
    {
        #region Attributes
        /// <summary>
        /// Holds the native-backed core object, on which every public method of this class
        /// forwards.
        /// </summary>
        private CoreInternal m__Core;
        private LocalDeviceStateListener m__DeviceStateListener;
        private LocalLogListener m__LogListener;
        /// <summary>
        /// Holds a reference to each Acquisition created so none is collected while the core is
        /// open; Close only clears this list.
        /// </summary>
        private List<Acquisition> m__AcquistionsList;
        #endregion

        #region Constructeur and Destructeur
        public Core(LogListener i__LogListener, LogLevel i__LogLevel, byte[] i__ConfigBlockData)
        {
            // The log fan-out must exist before CoreInternal is built because the core takes it as
            // its log listener.
            m__LogListener = new LocalLogListener();
            // A null log listener throws here, before any native core is created.
            m__LogListener.Add(i__LogListener);
            m__Core = new CoreInternal(m__LogListener, i__LogLevel, i__ConfigBlockData);
            // The device fan-out needs the built core, since its constructor registers itself with
            // it.
            m__DeviceStateListener = new LocalDeviceStateListener(m__Core);
            m__AcquistionsList = new List<Acquisition>();
        }
        #endregion

        #region methods
        /// <summary>
        /// Close CyteFen
        /// This method MUST be called before the Core object is destroyed
        /// </summary>
        /// <exception cref="T:ExecutionException"></exception>
        public void Close()
        {
            // The native core is closed first and the acquisitions are dropped only afterwards.
            m__Core.Close();

            //Free acquistions' objects
            m__AcquistionsList.Clear();
        }

        #region Listeners methods
        /// <summary>
        /// Register a device state listener
        /// May be called multiple times
        /// </summary>
        /// <param name="i__DeviceStateListener">Object implementing DeviceStateListener </param>
        /// <exception cref="T:ExecutionException"></exception>
        public void RegisterDeviceStateListener(DeviceStateListener i__DeviceStateListener)
        {
            // The same listener may be added more than once and is then called once for each add.
            m__DeviceStateListener.Add(i__DeviceStateListener);
        }

        /// <summary>
        /// Unregister a device state listener
        /// Device state listener registered multiple times is removed completely by only one call to the method
        /// </summary>
        /// <param name="i__DeviceStateListener">Object implementing DeviceStateListener </param>
        /// <exception cref="T:ExecutionException"></exception>
        public void UnregisterDeviceStateListener(DeviceStateListener i__DeviceStateListener)
        {
            // Every entry of the listener is taken out, however many times it was added.
            m__DeviceStateListener.Remove(i__DeviceStateListener);
        }
        #endregion

        /// <summary>
        /// Create an acquisition object 
        /// This object is an object which can be use in order to execute an acquisition.
        /// The Acquisition creation is done using a descriptor and a device ID
        /// </summary>
        /// <param name="i__AcquisitionDescriptor">Object which described the Acquisition to execute</param>
        /// <param name="i__deviceID">Device ID returned by CoreGetDevicesList (may be NULL if a captdevice is not required). </param>
        /// <returns>A new created Acquisition object</returns>
        /// <exception cref="T:ExecutionException"></exception>
        public Acquisition CreateAcquisition(AcquisitionDescriptor i__AcquisitionDescriptor, string i__deviceID)
        {
            // The Acquisition is given this Core as its owner alongside the native object.
            Acquisition l__Ret = new Acquisition(m__Core.CreateAcquisition(i__AcquisitionDescriptor, i__deviceID), this);
            m__AcquistionsList.Add(l__Ret);
            return l__Ret;
        }

        /// <summary>
        /// Retrieve the list of the matching device 
        /// Tthe devices may not be connected. In order to retrieve the data, the device has to be initialized
        /// </summary>
        /// <returns>A string array, containing the Device IDs list</returns>
        public string[] GetDevicesList()
        {
            return m__Core.GetDevicesList();
        }

        /// <summary>
        /// Initialize a device, in order to poll his data
        /// </summary>
        /// <param name="i__deviceID">Device ID to initialize</param>
        /// <exception cref="T:ExecutionException"></exception>
        public void InitializeDevice(string i__deviceID)
        {
            m__Core.InitializeDevice(i__deviceID);
        }

        /// <summary>
        /// Close a device and release all his resources
        /// </summary>
        /// <param name="i__deviceID">Device ID to close</param>
        /// <exception cref="T:ExecutionException"></exception>
        public void CloseDevice(string i__deviceID)
        {
            m__Core.CloseDevice(i__deviceID);
        }

        /// <summary>
        /// Run manually the device calibration
        /// </summary>
        /// <param name="i__deviceID">Device ID whose calibration is requested</param>
        /// <exception cref="T:ExecutionException"></exception>
        public void ForceDeviceCalibration(string i__deviceID)
        {
            m__Core.ForceDeviceCalibration(i__deviceID);
        }

        /// <summary>
        /// Sends a UI command to a device
        /// </summary>
        /// <param name="i__deviceID">Device ID to send the command to</param>
        /// <param name="i__commandUI">Command to send</param>
        /// <exception cref="T:ExecutionException"></exception>
        public void SetDeviceUI(string i__deviceID, string i__commandUI)
        {
            m__Core.SetDeviceUI(i__deviceID, i__commandUI);
        }

        /// <summary>
        /// Defines a parameter for the PRINORA Core object
        /// Such parameter might be (non contractual)
        /// - OPTION/TOOLS_QUALITY 
        /// - OPTION/MANAGE_TOO_BRIGHT 
        /// 
        /// SetParameter may be called several times in order to modify multiple parameters
        /// </summary>
        /// <param name="i__Name">Name of the parameter to set</param>
        /// <param name="i__Value">Value of the parameter to set</param>
        public void SetParameter(String i__Name, String i__Value)
        {
            m__Core.SetParameter(i__Name, i__Value);
        }
        
        /// <summary>
        /// Retrieve the value of the PRINORA Core object parameter defined by his name
        /// </summary>
        /// <param name="i__Name">Parameter name</param>
        /// <returns>Parameter value</returns>
        public String GetParameter(String i__Name)
        {
            return m__Core.GetParameter(i__Name);
        }

        public bool HasParameter(String i__Name)
        {
            return m__Core.HasParameter(i__Name);
        }

        #endregion

        #region LocalDeviceStateListener class
        /// <summary>
        /// Single native listener that passes each event on to every registered
        /// DeviceStateListener.
        /// </summary>
        private class LocalDeviceStateListener : DeviceStateListenerInternal
        {
            #region Attributes
            private List<DeviceStateListener> m__Listeners;
            private CoreInternal m__Core;
            /// <summary>
            /// Set once Closing has unregistered, so the finalizer does not unregister a second
            /// time.
            /// </summary>
            private bool m__IsUnregistered;
            #endregion

            #region Constructors and destructor
            public LocalDeviceStateListener(CoreInternal core)
            {
                m__Listeners = new List<DeviceStateListener>();
                m__Core = core;
                m__Core.RegisterDeviceStateListener(this);
                m__IsUnregistered = false;
            }
            /// <summary>
            /// Fallback unregister for a listener collected before Closing ran.
            /// </summary>
            ~LocalDeviceStateListener()
            {                
                if (!m__IsUnregistered)
                {
                    m__Core.UnregisterDeviceStateListener(this);
                }
            }
            #endregion

            #region Methods from parent
            public override void StateChanged(string i__DeviceID, DeviceState i__DeviceState)
            {
                // Iterates over a copy, so a listener may add or remove listeners during this loop.
                foreach (DeviceStateListener __Listener in m__Listeners.ToArray())
                {
                    __Listener.StateChanged(i__DeviceID, i__DeviceState);
                }
            }
                        
            public override void Closing()
            {
                //We can't iterate on a list which is modified
                List<DeviceStateListener> l__Tmp = new List<DeviceStateListener>();
                // The copy lets a listener unregister itself during Closing without breaking the
                // loop.
                foreach (DeviceStateListener __Listener in m__Listeners)
                {
                    l__Tmp.Add(__Listener);                    
                }
                foreach (DeviceStateListener __Listener in l__Tmp)
                {
                     __Listener.Closing();
                }
                // After Closing no listeners remain, and later events reach nobody.
                m__Listeners.Clear();
                m__Core.UnregisterDeviceStateListener(this);
                m__IsUnregistered = true;
            }
            #endregion

            #region Internal methods
            public void Add(DeviceStateListener i)
            {
                if (i == null)
                {
                    throw new Exception("Couldn't add this device listener : Its value is NULL");
                }
                m__Listeners.Add(i);
            }

            public void Remove(DeviceStateListener i)
            {
                if (i == null)
                {
                    throw new Exception("Couldn't remove this device listener : Its value is NULL");
                }
                m__Listeners.RemoveAll(l => l == i);
            }
            #endregion
        }
        #endregion
      
        #region LocalLogListener
        /// <summary>
        /// Passes each native log message on to every registered LogListener; there is no Remove.
        /// </summary>
        private class LocalLogListener : LogListenerInternal
        {
            #region Attributes
            private List<LogListener> m__Listeners;
            #endregion

            #region Constructors and destructor
            public LocalLogListener()
            {
                m__Listeners = new List<LogListener>();
            }
            #endregion

            #region Methods from parent
            public override void ShowMessage(LogLevel i__MessageLevel, String i__Message)
            {
                foreach (LogListener __Listener in m__Listeners)
                {
                    __Listener.ShowMessage(i__MessageLevel, i__Message);
                }
            }
            #endregion

            #region Internal methods
            public void Add(LogListener i)
            {
                if (i == null)
                {
                    throw new Exception("Couldn't add this log listener : Its value is NULL");
                }
                m__Listeners.Add(i);
            }
            #endregion
        }
        #endregion
    }
}
