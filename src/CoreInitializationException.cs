/*
 * Exception that wraps a native core-initialization error object. The internal constructor keeps
 * the native pointer. Dispose deletes that object only while this wrapper owns it, then clears the
 * handle, and the finalizer calls Dispose.
 */
using System;
using System.Runtime.InteropServices;

namespace ralsalio.prinora.api {

public class CoreInitializationException : CyteFenException {
  private HandleRef swigCPtr;

  internal CoreInitializationException(IntPtr cPtr, bool cMemoryOwn) : base(PRINORA_WrapDotNetPINVOKE.CoreInitializationExceptionUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(CoreInitializationException obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~CoreInitializationException() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          PRINORA_WrapDotNetPINVOKE.delete_CoreInitializationException(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// Message-only instances hold no native pointer, so Dispose skips the native delete.
  /// </summary>
  public CoreInitializationException(string message)
    : base(message)
  {
  }
}

}
