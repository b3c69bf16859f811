/*
 * Wraps a native acquisition object behind a HandleRef and forwards each operation to
 * PRINORA_WrapDotNetPINVOKE, passing this handle plus the handle of any wrapped argument, taken
 * from that argument's getCPtr. Most methods check SWIGPendingException right after the native
 * call and rethrow what it holds, so native failures reach callers as .NET exceptions. The
 * swigCMemOwn flag decides whether Dispose, or the finalizer through it, deletes the native
 * object; the handle is then zeroed so a second Dispose does nothing. The capture getters first
 * ask the native side for a count and then fetch each item by index with the same descriptor.
 */
namespace ralsalio.prinora.api {

using System;
using System.Runtime.InteropServices;

internal class AcquisitionInternal : IDisposable {
  /// <summary>
  /// cMemoryOwn true makes this wrapper responsible for deleting cPtr on disposal; false means it
  /// only borrows the pointer and never frees it.
  /// </summary>
  public AcquisitionInternal(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper maps to a zero handle, so native calls receive a null pointer instead of the
  /// caller hitting a NullReferenceException.
  /// </summary>
  public static HandleRef getCPtr(AcquisitionInternal obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// An undisposed owning wrapper still frees its native object when collected; an explicit Dispose
  /// suppresses finalization, so this does not run again afterwards.
  /// </summary>
  ~AcquisitionInternal() {
    Dispose();
  }

  public virtual void Dispose() {
    // The instance lock keeps two concurrent Dispose calls from both reaching the native delete.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // The flag is cleared before the delete, so a repeated call cannot delete the same
          // native object twice.
          swigCMemOwn = false;
          PRINORA_WrapDotNetPINVOKE.delete_AcquisitionInternal(swigCPtr);
        }
        // The handle is zeroed for owning and borrowing wrappers alike; any later method call
        // passes a null pointer to native code.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual void Close() {
    // Close and the operations below share one shape: make the native call, then rethrow any
    // exception the native side left pending.
    PRINORA_WrapDotNetPINVOKE.AcquisitionInternal_Close(swigCPtr);
    if (PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Pending) throw PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void RegisterItemStateListener(ItemStateListenerInternal i__ItemStateListener) {
    PRINORA_WrapDotNetPINVOKE.AcquisitionInternal_RegisterItemStateListener(swigCPtr, ItemStateListenerInternal.getCPtr(i__ItemStateListener));
    if (PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Pending) throw PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void UnregisterItemStateListener(ItemStateListenerInternal i__ItemStateListener) {
    PRINORA_WrapDotNetPINVOKE.AcquisitionInternal_UnregisterItemStateListener(swigCPtr, ItemStateListenerInternal.getCPtr(i__ItemStateListener));
    if (PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Pending) throw PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void RegisterAcquisitionStateListener(AcquisitionStateListenerInternal i__AcquisitionStateListener) {
    PRINORA_WrapDotNetPINVOKE.AcquisitionInternal_RegisterAcquisitionStateListener(swigCPtr, AcquisitionStateListenerInternal.getCPtr(i__AcquisitionStateListener));
    if (PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Pending) throw PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void UnregisterAcquisitionStateListener(AcquisitionStateListenerInternal i__AcquisitionStateListener) {
    PRINORA_WrapDotNetPINVOKE.AcquisitionInternal_UnregisterAcquisitionStateListener(swigCPtr, AcquisitionStateListenerInternal.getCPtr(i__AcquisitionStateListener));
    if (PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Pending) throw PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void RegisterLiveListener(LiveListenerInternal i__LiveListener) {
    PRINORA_WrapDotNetPINVOKE.AcquisitionInternal_RegisterLiveListener(swigCPtr, LiveListenerInternal.getCPtr(i__LiveListener));
    if (PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Pending) throw PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void UnregisterLiveListener(LiveListenerInternal i__LiveListener) {
    PRINORA_WrapDotNetPINVOKE.AcquisitionInternal_UnregisterLiveListener(swigCPtr, LiveListenerInternal.getCPtr(i__LiveListener));
    if (PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Pending) throw PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void StartOrContinue() {
    PRINORA_WrapDotNetPINVOKE.AcquisitionInternal_StartOrContinue(swigCPtr);
    if (PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Pending) throw PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void Abort() {
    PRINORA_WrapDotNetPINVOKE.AcquisitionInternal_Abort(swigCPtr);
    if (PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Pending) throw PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void CycleItemState(BiometricItemType i__Type) {
    // The enum travels as its int value, so BiometricItemType values must match the native
    // numbering.
    PRINORA_WrapDotNetPINVOKE.AcquisitionInternal_CycleItemState(swigCPtr, (int)i__Type);
    if (PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Pending) throw PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void SetItemAsPermanentlyUnavailable(BiometricItemType i__Type, bool i__IsUnavailable) {
    // The bool is sent as a byte, 1 for true and 0 for false.
    PRINORA_WrapDotNetPINVOKE.AcquisitionInternal_SetItemAsPermanentlyUnavailable(swigCPtr, (int)i__Type, (byte)(i__IsUnavailable ? 1 : 0));
    if (PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Pending) throw PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void SetItemAsTemporarlyUnavailable(BiometricItemType i__Type, bool i__IsUnavailable) {
    PRINORA_WrapDotNetPINVOKE.AcquisitionInternal_SetItemAsTemporarlyUnavailable(swigCPtr, (int)i__Type, (byte)(i__IsUnavailable ? 1 : 0));
    if (PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Pending) throw PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual BiometricItemState GetItemState(BiometricItemType i__Type) {
    // The cast back to the enum does not validate, so a native value with no named member still
    // comes back as a BiometricItemState.
    BiometricItemState ret = (BiometricItemState)PRINORA_WrapDotNetPINVOKE.AcquisitionInternal_GetItemState(swigCPtr, (int)i__Type);
    if (PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Pending) throw PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual AcquisitionState GetAcquisitionState() {
    AcquisitionState ret = (AcquisitionState)PRINORA_WrapDotNetPINVOKE.AcquisitionInternal_GetAcquisitionState(swigCPtr);
    if (PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Pending) throw PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual AcquisitionInformation GetAcquisitionInformation() {
    AcquisitionInformation ret = (AcquisitionInformation)PRINORA_WrapDotNetPINVOKE.AcquisitionInternal_GetAcquisitionInformation(swigCPtr);
    if (PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Pending) throw PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual string GetDeviceID() {
    string ret = PRINORA_WrapDotNetPINVOKE.AcquisitionInternal_GetDeviceID(swigCPtr);
    if (PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Pending) throw PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual CoreInternal GetCore() {
    IntPtr cPtr = PRINORA_WrapDotNetPINVOKE.AcquisitionInternal_GetCore(swigCPtr);
    // The core is wrapped as non-owning, so disposing the returned wrapper never deletes the
    // native core; a zero pointer gives null.
    CoreInternal ret = (cPtr == IntPtr.Zero) ? null : new CoreInternal(cPtr, false);
    return ret;
  }

  public virtual void BypassControls(AcquisitionDescriptor i__SelectedItems) {
    PRINORA_WrapDotNetPINVOKE.AcquisitionInternal_BypassControls(swigCPtr, AcquisitionDescriptor.getCPtr(i__SelectedItems));
    if (PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Pending) throw PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void CaptureImage() {
    PRINORA_WrapDotNetPINVOKE.AcquisitionInternal_CaptureImage(swigCPtr);
    if (PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Pending) throw PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual bool HasCaptures(AcquisitionDescriptor i__AcquisitionDescriptor) {
    bool ret = PRINORA_WrapDotNetPINVOKE.AcquisitionInternal_HasCaptures(swigCPtr, AcquisitionDescriptor.getCPtr(i__AcquisitionDescriptor));
    if (PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Pending) throw PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The result is built in two steps: a native count sizes the array, then each index is fetched.
  /// For a count of 3, indices 0, 1 and 2 are requested. A count of 0 gives an empty array. Any
  /// exception, including a pending native error or the OverflowException a negative count causes,
  /// is caught, its message is written to the console, and null is returned instead of throwing.
  /// </summary>
  public virtual BiometricData[] GetBestCaptures(AcquisitionDescriptor i__SelectedItems) {
    BiometricData[] bioDatas = null;
    try {
      bioDatas = new BiometricData[PRINORA_WrapDotNetPINVOKE.AcquisitionInternal_GetNbBestCaptures(swigCPtr, AcquisitionDescriptor.getCPtr(i__SelectedItems))];
      if (PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Pending) throw PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Retrieve();
      if (bioDatas == null) throw new Exception("Could not create the devices list");
      for (int i = 0; i < bioDatas.Length; ++i) {
        // Each item is wrapped as owning, so disposing or finalizing a returned BiometricData
        // deletes its native object. A native error in this loop ends in the null return.
        bioDatas[i] = new BiometricData(PRINORA_WrapDotNetPINVOKE.AcquisitionInternal_GetBestCaptureFromIndex(swigCPtr, AcquisitionDescriptor.getCPtr(i__SelectedItems), i), true);
        if (PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Pending) throw PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Retrieve();
      }
    }
    catch (Exception ex) {
      Console.WriteLine("Exception for GetBestCaptures :\n{0}", ex.Message);
      return null;
    }
    return bioDatas;
  }

  /// <summary>
  /// Unlike GetBestCaptures, this count helper lets a pending native exception propagate to the
  /// caller.
  /// </summary>
  internal int GetNbBestCaptures(AcquisitionDescriptor i__AcquisitionDescriptor) {
    int ret = PRINORA_WrapDotNetPINVOKE.AcquisitionInternal_GetNbBestCaptures(swigCPtr, AcquisitionDescriptor.getCPtr(i__AcquisitionDescriptor));
    if (PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Pending) throw PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The item is wrapped as non-owning here, unlike the owning items in GetBestCaptures, so
  /// disposing it leaves the native capture alone; a zero pointer gives null.
  /// </summary>
  internal BiometricData GetBestCaptureFromIndex(AcquisitionDescriptor i__AcquisitionDescriptor, int index) {
    IntPtr cPtr = PRINORA_WrapDotNetPINVOKE.AcquisitionInternal_GetBestCaptureFromIndex(swigCPtr, AcquisitionDescriptor.getCPtr(i__AcquisitionDescriptor), index);
    BiometricData ret = (cPtr == IntPtr.Zero) ? null : new BiometricData(cPtr, false);
    if (PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Pending) throw PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Mirrors GetBestCaptures over every capture rather than the best ones: count first, then one
  /// owning BiometricData per index, with any exception logged to the console and turned into a
  /// null return.
  /// </summary>
  public virtual BiometricData[] GetAllCaptures(AcquisitionDescriptor i__SelectedItems) {
    BiometricData[] bioDatas = null;
    try {
      bioDatas = new BiometricData[PRINORA_WrapDotNetPINVOKE.AcquisitionInternal_GetNbAllCaptures(swigCPtr, AcquisitionDescriptor.getCPtr(i__SelectedItems))];
      if (PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Pending) throw PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Retrieve();
      if (bioDatas == null) throw new Exception("Could not create the devices list");
      for (int i = 0; i < bioDatas.Length; ++i) {
        bioDatas[i] = new BiometricData(PRINORA_WrapDotNetPINVOKE.AcquisitionInternal_GetAllCaptureFromIndex(swigCPtr, AcquisitionDescriptor.getCPtr(i__SelectedItems), i), true);
        if (PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Pending) throw PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Retrieve();
      }
    }
    catch (Exception ex) {
      Console.WriteLine("Exception for GetAllCaptures :\n{0}", ex.Message);
      return null;
    }
    return bioDatas;
  }

  /// <summary>
  /// Exceptions from this count call propagate rather than producing null.
  /// </summary>
  internal int GetNbAllCaptures(AcquisitionDescriptor i__AcquisitionDescriptor) {
    int ret = PRINORA_WrapDotNetPINVOKE.AcquisitionInternal_GetNbAllCaptures(swigCPtr, AcquisitionDescriptor.getCPtr(i__AcquisitionDescriptor));
    if (PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Pending) throw PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns a non-owning wrapper, or null for a zero pointer, and rethrows any pending native
  /// error.
  /// </summary>
  internal BiometricData GetAllCaptureFromIndex(AcquisitionDescriptor i__AcquisitionDescriptor, int index) {
    IntPtr cPtr = PRINORA_WrapDotNetPINVOKE.AcquisitionInternal_GetAllCaptureFromIndex(swigCPtr, AcquisitionDescriptor.getCPtr(i__AcquisitionDescriptor), index);
    BiometricData ret = (cPtr == IntPtr.Zero) ? null : new BiometricData(cPtr, false);
    if (PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Pending) throw PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private HandleRef swigCPtr;
  /// <summary>
  /// True while this wrapper must delete its native object; it is cleared at the first deletion.
  /// </summary>
  protected bool swigCMemOwn;
}

}
