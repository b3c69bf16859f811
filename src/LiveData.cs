/*
 * Per-frame data handed to live listeners alongside the image. It wraps a native object whose
 * queries go through PRINORA_WrapDotNetPINVOKE, and disposal deletes that object only when the
 * wrapper owns it.
 */
using System;
using System.Runtime.InteropServices;

namespace ralsalio.prinora.api {

public class LiveData : IDisposable {
  private HandleRef swigCPtr;
  protected Boolean swigCMemOwn;

  public LiveData(IntPtr cPtr, Boolean cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(LiveData obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~LiveData() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          PRINORA_WrapDotNetPINVOKE.delete_LiveData(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public PlacementInformation GetPlacementInformation() {
    // The native integer is cast straight to PlacementInformation, so a value with no matching
    // member passes through as an unnamed enum value.
    PlacementInformation ret = (PlacementInformation)PRINORA_WrapDotNetPINVOKE.LiveData_GetPlacementInformation(swigCPtr);
    if (PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Pending) throw PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool IsTooStretched() {
    // Only a native result of 1 counts as true.
    if (PRINORA_WrapDotNetPINVOKE.LiveData_IsTooStretched(swigCPtr) == 1) return true;
    else return false;
  }

  public bool HasErrorMask() {
    bool ret = PRINORA_WrapDotNetPINVOKE.LiveData_HasErrorMask(swigCPtr);
    return ret;
  }

  public Image GetErrorMask() {
    // The mask is wrapped with ownership flag true, unlike the image getters in BiometricData,
    // which pass false.
    Image ret = new Image(PRINORA_WrapDotNetPINVOKE.LiveData_GetErrorMask(swigCPtr), true);
    if (PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Pending) throw PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
