namespace ralsalio.prinora.api {

using System;
using System.Runtime.InteropServices;

/**   
 * Class to get notified of biometric items update.<br> 
 */  
internal class BiometricItems : global::System.IDisposable {
  /// <summary>
  /// Wraps native biometric item changes. The listener creates these wrappers without ownership.
  /// </summary>
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public BiometricItems(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(BiometricItems obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~BiometricItems() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          PRINORA_WrapDotNetPINVOKE.delete_BiometricItems(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

/**   
 * Indicate if the biometric item is modified<br> 
 *  <br> 
 * Parameter i__Type :The biometric item<br> 
 * returns: true if the biometric is modified <br>
 *           false otherwise<br> 
 */  
  public bool IsModified(BiometricItemType i__Type) {
    // Only a native result of 1 means modified. Any other value gives false.
    if (PRINORA_WrapDotNetPINVOKE.BiometricItems_IsModified(swigCPtr, (int)i__Type) == 1)
		return true;
	return false;
  }

  public int GetNbItems() {
    return (int)PRINORA_WrapDotNetPINVOKE.BiometricItems_GetNbItems(swigCPtr);
  }

  public BiometricItemState GetNewState(BiometricItemType i__Type) {
    // The native int is cast to BiometricItemState without range checking.
    BiometricItemState ret = (BiometricItemState)PRINORA_WrapDotNetPINVOKE.BiometricItems_GetNewState(swigCPtr, (int)i__Type);
    return ret;
  }
}

}
