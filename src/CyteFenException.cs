namespace ralsalio.prinora.api {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// An exception that also wraps a native error object, which is released by Dispose or the
/// finalizer.
/// </summary>
public class CyteFenException : System.ApplicationException, global::System.IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public CyteFenException(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(CyteFenException obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~CyteFenException() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          PRINORA_WrapDotNetPINVOKE.delete_CyteFenException(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Built from a message alone, the exception has no native object, and Dispose has nothing to
  /// release.
  /// </summary>
  public CyteFenException(string message) : base(message) {
  }

/**   
 * Gets the error message from the exception<br> 
 *  <br> 
 * returns: error message within the exception<br> 
 */  
  public virtual string getErrorMessage() {
    // Reads the message from the wrapped native object; without one (built from a message, or
    // disposed), from Message.
    if (swigCPtr.Handle == IntPtr.Zero) return Message;
    string ret = PRINORA_WrapDotNetPINVOKE.CyteFenException_getErrorMessage(swigCPtr);
    return ret;
  }
}

}
