/*
 * Exception that wraps a native enumeration-failure object. The derived pointer is kept here and
 * the upcast pointer goes to DeviceErrorException; Dispose releases this level before calling the
 * base.
 */
using System;
using System.Runtime.InteropServices;

namespace ralsalio.prinora.api {

public class DeviceEnumerationFailedException : DeviceErrorException {
  private HandleRef swigCPtr;

  internal DeviceEnumerationFailedException(IntPtr cPtr, bool cMemoryOwn) : base(PRINORA_WrapDotNetPINVOKE.DeviceEnumerationFailedExceptionUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(DeviceEnumerationFailedException obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~DeviceEnumerationFailedException() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          PRINORA_WrapDotNetPINVOKE.delete_DeviceEnumerationFailedException(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// The message-only constructor leaves swigCPtr at its default zero handle, so Dispose deletes
  /// nothing at this level.
  /// </summary>
  public DeviceEnumerationFailedException(string message) : base(message) {
  }
}

}
