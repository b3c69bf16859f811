/*
 * Wraps a native acquisition descriptor whose per-item activation can be set and queried, behind a
 * handle that the constructors create and Dispose releases. Each call passes the handle and the
 * item as an int to a native function, and IsActivated maps the native int result back to a bool.
 */
namespace ralsalio.prinora.api {

using System;
using System.Runtime.InteropServices;

/**   
 * Class to list the the setting made to device for biometric acquisition.<br> 
 */  
public class AcquisitionDescriptor : global::System.IDisposable {
  /// <summary>
  /// Native pointer paired with this wrapper, so the wrapper stays reachable during each interop
  /// call that takes the handle.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True only while this wrapper must delete the native object; Dispose clears it before deleting,
  /// so the delete runs at most once.
  /// </summary>
  protected bool swigCMemOwn;

  public AcquisitionDescriptor(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(AcquisitionDescriptor obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~AcquisitionDescriptor() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          PRINORA_WrapDotNetPINVOKE.delete_AcquisitionDescriptor(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

/**   
 * Creates an empty acquisition description.<br> 
 */  
  public AcquisitionDescriptor() : this(PRINORA_WrapDotNetPINVOKE.new_AcquisitionDescriptor__SWIG_0(), true) {
  }

/**   
 * Creates an identical AcquisitionDescriptor from another one.<br> 
 *  <br> 
 * Parameter i__AcqDesc :AcquisitionDescriptor to be copied<br> 
 */  
  public AcquisitionDescriptor(AcquisitionDescriptor i__AcqDesc) : this(PRINORA_WrapDotNetPINVOKE.new_AcquisitionDescriptor__SWIG_1(AcquisitionDescriptor.getCPtr(i__AcqDesc)), true) {
    // Throws any exception the native copy recorded.
    if (PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Pending) throw PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Retrieve();
  }

  public AcquisitionDescriptor(AcquisitionType i__ItemType) : this(PRINORA_WrapDotNetPINVOKE.new_AcquisitionDescriptor__SWIG_2((int)i__ItemType), true) {
  }

  public void SetItemActivation(BiometricItemType i__Item, bool i__IsActivated) {
    PRINORA_WrapDotNetPINVOKE.AcquisitionDescriptor_SetItemActivation(swigCPtr, (int)i__Item, i__IsActivated);
  }

  public bool IsActivated(BiometricItemType i__Item) {
    // Only a native result of exactly 1 means activated; 0, 2 or any other value gives false.
    if (PRINORA_WrapDotNetPINVOKE.AcquisitionDescriptor_IsActivated(swigCPtr, (int)i__Item) == 1)
		return true;
	return false;
  }
}

}
