/*
 * Managed owner of the native core object. It creates that object from a log listener, a log level
 * and a configuration block, and afterwards passes its pointer into every device, parameter and
 * acquisition call. Most calls check SWIGPendingException afterwards, so errors raised natively
 * surface as managed exceptions. GetDevicesList builds its list of names from a count and an index
 * lookup. Disposal deletes the native object once, and only if this wrapper owns it.
 */
using System;
using System.Runtime.InteropServices;

namespace ralsalio.prinora.api {

internal class CoreInternal : IDisposable {
  private HandleRef swigCPtr;
  protected Boolean swigCMemOwn;

  public CoreInternal(IntPtr cPtr, Boolean cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(CoreInternal obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~CoreInternal() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          PRINORA_WrapDotNetPINVOKE.delete_CoreInternal(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// A null configuration block is rejected before any native work. The array and its length go to
  /// the native constructor, and ownership is set only after the returned pointer is stored.
  /// </summary>
  public CoreInternal(LogListenerInternal i__LogListener, LogLevel i__LogLevel, byte[] i__ConfigBlockData) {
    if( i__ConfigBlockData == null ) throw( new System.Exception("Configuration block is null") );	
       // An unmanaged copy of the block is made and released again before the native call. If the
       // copy fails, the block is freed and a new exception is thrown with the original message
       // appended.
       IntPtr unmanagedBlob = Marshal.AllocHGlobal(i__ConfigBlockData.Length);
       if( unmanagedBlob == System.IntPtr.Zero ) throw( new System.Exception("Could not create the configuration block") );	
       try { Marshal.Copy(i__ConfigBlockData, 0, unmanagedBlob, i__ConfigBlockData.Length); }
       catch( System.Exception cb_ex ){ Marshal.FreeHGlobal(unmanagedBlob); throw( new System.Exception("Exception in the Core construction :\n"+cb_ex.Message+"\n") ); }
       Marshal.FreeHGlobal(unmanagedBlob);
       swigCPtr = new HandleRef(this, PRINORA_WrapDotNetPINVOKE.new_CoreInternal(LogListenerInternal.getCPtr(i__LogListener), (int)i__LogLevel, i__ConfigBlockData, (uint)i__ConfigBlockData.Length));
       // Setting ownership to true makes Dispose or the finalizer delete the native core that this
       // wrapper just created.
       swigCMemOwn = true;
       if (PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Pending) throw PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Retrieve();
  }

  public string[] GetDevicesList() {
    string[] ret = null;
    try {
      // The array length comes from the native device count, then each slot is filled by index;
      // for two devices, that means names for indices 0 and 1. Any exception here is printed to
      // the console and null is returned, so a null result and an empty array mean different
      // things.
      ret = new string[PRINORA_WrapDotNetPINVOKE.CoreInternal_GetNbDevice(swigCPtr)];
      if( ret == null ) throw( new System.Exception("Could not create the devices list") );
      for (int i=0; i<ret.Length; i++) ret[i] = PRINORA_WrapDotNetPINVOKE.CoreInternal_GetDeviceNameFromIndex(swigCPtr, i);  
    }
    catch(System.Exception ex) { System.Console.WriteLine("Exception for GetDevicesList :\n"+ex.Message); return null; }
    return ret;
  }

  /// <summary>
  /// Internal variant that lets the caller give the block size explicitly. It chains to the pointer
  /// constructor with ownership true, then checks for a pending native error.
  /// </summary>
  internal CoreInternal(LogListenerInternal i__LogListener, LogLevel i__LogLevel, byte[] i__ConfigBlockData, uint i__ConfigBlockSize) : this(PRINORA_WrapDotNetPINVOKE.new_CoreInternal(LogListenerInternal.getCPtr(i__LogListener), (int)i__LogLevel, i__ConfigBlockData, i__ConfigBlockSize), true) {
    if (PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Pending) throw PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Close() {
    PRINORA_WrapDotNetPINVOKE.CoreInternal_Close(swigCPtr);
    if (PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Pending) throw PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Retrieve();
  }

  public void RegisterDeviceStateListener(DeviceStateListenerInternal i__DeviceStateListener) {
    PRINORA_WrapDotNetPINVOKE.CoreInternal_RegisterDeviceStateListener(swigCPtr, DeviceStateListenerInternal.getCPtr(i__DeviceStateListener));
    if (PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Pending) throw PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Retrieve();
  }

  public void UnregisterDeviceStateListener(DeviceStateListenerInternal i__DeviceStateListener) {
    PRINORA_WrapDotNetPINVOKE.CoreInternal_UnregisterDeviceStateListener(swigCPtr, DeviceStateListenerInternal.getCPtr(i__DeviceStateListener));
    if (PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Pending) throw PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Retrieve();
  }

  public AcquisitionInternal CreateAcquisition(AcquisitionDescriptor i__AcquisitionDescriptor, string i__deviceID) {
    IntPtr cPtr = PRINORA_WrapDotNetPINVOKE.CoreInternal_CreateAcquisition(swigCPtr, AcquisitionDescriptor.getCPtr(i__AcquisitionDescriptor), i__deviceID);
    // A zero pointer becomes null; otherwise the result is wrapped with ownership flag false. The
    // pending-exception check runs after wrapping, so a native error still throws rather than
    // returning the wrapper.
    AcquisitionInternal ret = (cPtr == IntPtr.Zero) ? null : new AcquisitionInternal(cPtr, false);
    if (PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Pending) throw PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void InitializeDevice(string i__deviceID) {
    PRINORA_WrapDotNetPINVOKE.CoreInternal_InitializeDevice(swigCPtr, i__deviceID);
    if (PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Pending) throw PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns the raw native count with no pending-exception check. GetDevicesList makes the same
  /// native call directly.
  /// </summary>
  internal int GetNbDevice() {
    int ret = PRINORA_WrapDotNetPINVOKE.CoreInternal_GetNbDevice(swigCPtr);
    return ret;
  }

  internal string GetDeviceNameFromIndex(int index) {
    string ret = PRINORA_WrapDotNetPINVOKE.CoreInternal_GetDeviceNameFromIndex(swigCPtr, index);
    return ret;
  }

  public void CloseDevice(string i__deviceID) {
    PRINORA_WrapDotNetPINVOKE.CoreInternal_CloseDevice(swigCPtr, i__deviceID);
    if (PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Pending) throw PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Retrieve();
  }

  public void ForceDeviceCalibration(string i__deviceID) {
    PRINORA_WrapDotNetPINVOKE.CoreInternal_ForceDeviceCalibration(swigCPtr, i__deviceID);
    if (PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Pending) throw PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Parameter names and values cross to the native side as strings. Each of these calls rethrows
  /// any pending native error before returning.
  /// </summary>
  public bool HasParameter(string i__Name) {
    bool ret = PRINORA_WrapDotNetPINVOKE.CoreInternal_HasParameter(swigCPtr, i__Name);
    if (PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Pending) throw PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public string GetParameter(string i__Name) {
    string ret = PRINORA_WrapDotNetPINVOKE.CoreInternal_GetParameter(swigCPtr, i__Name);
    if (PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Pending) throw PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void SetParameter(string i__Name, string i__Value) {
    PRINORA_WrapDotNetPINVOKE.CoreInternal_SetParameter(swigCPtr, i__Name, i__Value);
    if (PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Pending) throw PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Retrieve();
  }

  public void SetDeviceUI(string i__DeviceID, string i__CommandUI) {
    PRINORA_WrapDotNetPINVOKE.CoreInternal_SetDeviceUI(swigCPtr, i__DeviceID, i__CommandUI);
    if (PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Pending) throw PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
