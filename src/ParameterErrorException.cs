/*
 * An exception type that keeps its own handle to the native parameter-error object and passes the
 * upcast pointer to CyteFenException. Dispose releases that handle first and then calls
 * base.Dispose. The message-only constructor builds a purely managed instance whose handle stays
 * zero, so its Dispose skips the native delete.
 */
namespace ralsalio.prinora.api {

using System;
using System.Runtime.InteropServices;

public class ParameterErrorException : CyteFenException {
  internal ParameterErrorException(IntPtr cPtr, bool cMemoryOwn) : base(PRINORA_WrapDotNetPINVOKE.ParameterErrorExceptionUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ParameterErrorException obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ParameterErrorException() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          PRINORA_WrapDotNetPINVOKE.delete_ParameterErrorException(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public ParameterErrorException(string message) : base(message) {
  }

  private HandleRef swigCPtr;
}

}
