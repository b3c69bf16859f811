/*
 * Exception wrapper with the same native ownership pattern as DeviceEnumerationFailedException,
 * also deriving from DeviceErrorException. Its constructor converts the native pointer with its
 * own upcast function before passing it to the base.
 */
using System;
using System.Runtime.InteropServices;

namespace ralsalio.prinora.api {

public class DeviceFeatureUnavailableException : DeviceErrorException {
  private HandleRef swigCPtr;

  /// <summary>
  /// One cMemoryOwn flag serves every level. After this level's Dispose clears it,
  /// DeviceErrorException's Dispose only drops its pointer.
  /// </summary>
  internal DeviceFeatureUnavailableException(IntPtr cPtr, bool cMemoryOwn) : base(PRINORA_WrapDotNetPINVOKE.DeviceFeatureUnavailableExceptionUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(DeviceFeatureUnavailableException obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~DeviceFeatureUnavailableException() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          PRINORA_WrapDotNetPINVOKE.delete_DeviceFeatureUnavailableException(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public DeviceFeatureUnavailableException(string message) : base(message) {
  }
}

}
