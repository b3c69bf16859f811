/*
 * Exception type that keeps its own native pointer beside the upcast pointer held by the base
 * class, and shares the inherited ownership flag.
 */
namespace ralsalio.prinora.api {

using System;
using System.Runtime.InteropServices;

/**   
 * Licenses are missing or are not compatible with the PRINORA used<br> 
 */  
public class InvalidOrMissingLicenseException : CyteFenException {
  private HandleRef swigCPtr;

  internal InvalidOrMissingLicenseException(IntPtr cPtr, bool cMemoryOwn) : base(PRINORA_WrapDotNetPINVOKE.InvalidOrMissingLicenseExceptionUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(InvalidOrMissingLicenseException obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~InvalidOrMissingLicenseException() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          PRINORA_WrapDotNetPINVOKE.delete_InvalidOrMissingLicenseException(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      // Runs after swigCMemOwn has been cleared, so the base only zeroes its handle and the native
      // object is deleted once.
      base.Dispose();
    }
  }

  /// <summary>
  /// Holds no native pointer; its handle stays zero and Dispose goes straight to the base.
  /// </summary>
  public InvalidOrMissingLicenseException(string message) : base(message) {
  }
}

}
