/*
 * Connects device-state notifications, a device ID string plus a DeviceState, between native code
 * and .NET through a native handle, an ownership flag and callback delegates. Construction creates
 * the native listener and then registers delegates for the StateChanged and Closing overrides a
 * subclass declares. Native calls land in SwigDirectorStateChanged and SwigDirectorClosing, which
 * forward to the virtual methods.
 */
namespace ralsalio.prinora.api {

using System;
using System.Runtime.InteropServices;

/**   
 * Class to listen the device informations.<br> 
 */  
internal class DeviceStateListenerInternal : global::System.IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public DeviceStateListenerInternal(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(DeviceStateListenerInternal obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~DeviceStateListenerInternal() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          PRINORA_WrapDotNetPINVOKE.delete_DeviceStateListenerInternal(swigCPtr);
        }
        // Zeroing the handle here makes later calls, including the finalizer's, skip the delete.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual void StateChanged(string i__DeviceID, DeviceState i__DeviceState) {
    if (this.GetType() == typeof(DeviceStateListenerInternal))
      PRINORA_WrapDotNetPINVOKE.DeviceStateListenerInternal_StateChanged(swigCPtr, i__DeviceID, (int)i__DeviceState);
    else
      PRINORA_WrapDotNetPINVOKE.DeviceStateListenerInternal_StateChangedSwigExplicitDeviceStateListenerInternal(swigCPtr, i__DeviceID, (int)i__DeviceState);
    // Turns any exception the native side recorded during the call into a thrown .NET exception.
    if (PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Pending) throw PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void Closing() {
    if (this.GetType() == typeof(DeviceStateListenerInternal))
      PRINORA_WrapDotNetPINVOKE.DeviceStateListenerInternal_Closing(swigCPtr);
    else
      PRINORA_WrapDotNetPINVOKE.DeviceStateListenerInternal_ClosingSwigExplicitDeviceStateListenerInternal(swigCPtr);
  }

  public DeviceStateListenerInternal() : this(PRINORA_WrapDotNetPINVOKE.new_DeviceStateListenerInternal(), true) {
    SwigDirectorConnect();
  }

  private void SwigDirectorConnect() {
    if (SwigDerivedClassHasMethod("StateChanged", swigMethodTypes0))
      swigDelegate0 = new SwigDelegateDeviceStateListenerInternal_0(SwigDirectorStateChanged);
    if (SwigDerivedClassHasMethod("Closing", swigMethodTypes1))
      swigDelegate1 = new SwigDelegateDeviceStateListenerInternal_1(SwigDirectorClosing);
    PRINORA_WrapDotNetPINVOKE.DeviceStateListenerInternal_director_connect(swigCPtr, swigDelegate0, swigDelegate1);
  }

  private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
    System.Reflection.MethodInfo methodInfo = this.GetType().GetMethod(methodName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, methodTypes, null);
    // The lookup matches by name and by the parameter types in swigMethodTypes, so a subclass
    // overload with other parameter types is not the one checked.
    bool hasDerivedMethod = methodInfo.DeclaringType.IsSubclassOf(typeof(DeviceStateListenerInternal));
    return hasDerivedMethod;
  }

  private void SwigDirectorStateChanged(string i__DeviceID, int i__DeviceState) {
    // The int is cast without a range check, so a value outside the named DeviceState members
    // arrives as an unnamed enum value.
    StateChanged(i__DeviceID, (DeviceState)i__DeviceState);
  }

  private void SwigDirectorClosing() {
    Closing();
  }

  public delegate void SwigDelegateDeviceStateListenerInternal_0(string i__DeviceID, int i__DeviceState);
  public delegate void SwigDelegateDeviceStateListenerInternal_1();

  private SwigDelegateDeviceStateListenerInternal_0 swigDelegate0;
  private SwigDelegateDeviceStateListenerInternal_1 swigDelegate1;

  /// <summary>
  /// Must match StateChanged's parameter list exactly, (string, DeviceState), for the lookup in
  /// SwigDerivedClassHasMethod to find it.
  /// </summary>
  private static Type[] swigMethodTypes0 = new Type[] { typeof(string), typeof(DeviceState) };
  private static Type[] swigMethodTypes1 = new Type[] {  };
}

}
