/*
 * Middle exception level between CyteFenException and the specific device errors. It holds the
 * pointer for its own native type and passes the upcast pointer and the ownership flag to the
 * base.
 */
using System;
using System.Runtime.InteropServices;

namespace ralsalio.prinora.api {

public class DeviceErrorException : CyteFenException {
  private HandleRef swigCPtr;

  internal DeviceErrorException(IntPtr cPtr, bool cMemoryOwn) : base(PRINORA_WrapDotNetPINVOKE.DeviceErrorExceptionUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(DeviceErrorException obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~DeviceErrorException() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        // swigCMemOwn is inherited, so clearing it here before base.Dispose means the base sees
        // ownership as already released.
        if (swigCMemOwn) {
          swigCMemOwn = false;
          PRINORA_WrapDotNetPINVOKE.delete_DeviceErrorException(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public DeviceErrorException(string message) : base(message) {
  }
}

}
