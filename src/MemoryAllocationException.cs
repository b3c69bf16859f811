/*
 * Wraps a native allocation-failure exception object. It keeps its own pointer and passes the
 * upcast pointer with the ownership flag to the base; Dispose releases this level first, then
 * calls the base.
 */
using System;
using System.Runtime.InteropServices;

namespace ralsalio.prinora.api {

/// <summary>
/// Typed exception for native allocation failures, sitting directly under CyteFenException rather
/// than the device error branch.
/// </summary>
public class MemoryAllocationException : CyteFenException {
  private HandleRef swigCPtr;

  internal MemoryAllocationException(IntPtr cPtr, bool cMemoryOwn) : base(PRINORA_WrapDotNetPINVOKE.MemoryAllocationExceptionUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(MemoryAllocationException obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~MemoryAllocationException() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          PRINORA_WrapDotNetPINVOKE.delete_MemoryAllocationException(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// When built from a message alone, the exception has no native object at this level, so swigCPtr
  /// stays zero and Dispose skips the delete.
  /// </summary>
  public MemoryAllocationException(string message) : base(message) {
  }
}

}
