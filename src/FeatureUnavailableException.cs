/*
 * Exception for an unavailable feature that wraps a native object. The internal constructor stores
 * the pointer and passes its upcast form to the base. Dispose frees the native object at most
 * once, and only while this wrapper owns its memory.
 */
using System;
using System.Runtime.InteropServices;

namespace ralsalio.prinora.api {

public class FeatureUnavailableException : CyteFenException {
  private HandleRef swigCPtr;

  internal FeatureUnavailableException(IntPtr cPtr, bool cMemoryOwn) : base(PRINORA_WrapDotNetPINVOKE.FeatureUnavailableExceptionUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(FeatureUnavailableException obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~FeatureUnavailableException() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          // Clearing ownership first makes a later Dispose skip the delete.
          swigCMemOwn = false;
          PRINORA_WrapDotNetPINVOKE.delete_FeatureUnavailableException(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public FeatureUnavailableException(string message)
    : base(message)
  {
  }
}

}
