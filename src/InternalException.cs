/*
 * Exception for internal errors that wraps a native object. Dispose, which the finalizer also
 * runs, deletes the native object when owned, resets the handle to zero and then disposes the
 * base.
 */
using System;
using System.Runtime.InteropServices;

namespace ralsalio.prinora.api {

public class InternalException : CyteFenException {
  private HandleRef swigCPtr;

  internal InternalException(IntPtr cPtr, bool cMemoryOwn) : base(PRINORA_WrapDotNetPINVOKE.InternalExceptionUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(InternalException obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~InternalException() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          PRINORA_WrapDotNetPINVOKE.delete_InternalException(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// Built from a message alone, the handle stays zero and nothing native is deleted.
  /// </summary>
  public InternalException(string message)
    : base(message)
  {
  }
}

}
