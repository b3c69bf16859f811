/*
 * Managed handle onto a native capture record. Each query passes the held pointer to a
 * PRINORA_WrapDotNetPINVOKE entry point, and the image and descriptor getters rethrow any
 * exception the native side left pending. Native memory is deleted at most once, and only when the
 * wrapper was created as its owner; the finalizer falls back to the same Dispose path.
 */
using System;
using System.Runtime.InteropServices;

namespace ralsalio.prinora.api {

public class BiometricData : IDisposable {
  private HandleRef swigCPtr;
  protected Boolean swigCMemOwn;

  public BiometricData(IntPtr cPtr, Boolean cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper maps to a zero pointer, so native functions receive a null argument instead of
  /// a managed error being raised.
  /// </summary>
  public static HandleRef getCPtr(BiometricData obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~BiometricData() {
    Dispose();
  }

  /// <summary>
  /// The lock and the zeroed handle make repeated or concurrent Dispose calls do nothing further. A
  /// wrapper built with cMemoryOwn false drops its pointer without deleting the native object.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          PRINORA_WrapDotNetPINVOKE.delete_BiometricData(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual Image GetImage() {
    // The image pointer is wrapped with ownership flag false, whereas LiveData.GetErrorMask passes
    // true.
    Image ret = new Image(PRINORA_WrapDotNetPINVOKE.BiometricData_GetImage(swigCPtr), false);
    if (PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Pending) throw PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool HasImage() {
    if (PRINORA_WrapDotNetPINVOKE.BiometricData_HasImage(swigCPtr) == 1) return true;
    else return false;
  }

  public virtual AcquisitionDescriptor GetDescriptor() {
    AcquisitionDescriptor ret = new AcquisitionDescriptor(PRINORA_WrapDotNetPINVOKE.BiometricData_GetDescriptor(swigCPtr), false);
    if (PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Pending) throw PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool HasTemplate(BiometricItemType i__ItemType, TemplateFormat i__TemplateFormat) {
    if (PRINORA_WrapDotNetPINVOKE.BiometricData_HasTemplate(swigCPtr, (int)i__ItemType, (int)i__TemplateFormat) == 1) return true;
    else return false;
  }

  internal int GetTemplateSize(BiometricItemType i__ItemType, TemplateFormat i__TemplateFormat) {
    int ret = (int)PRINORA_WrapDotNetPINVOKE.BiometricData_GetTemplateSize(swigCPtr, (int)i__ItemType, (int)i__TemplateFormat);
    return ret;
  }

  public virtual byte[] GetTemplate(BiometricItemType i__ItemType, TemplateFormat i__TemplateFormat) {
    IntPtr ret_ptr = PRINORA_WrapDotNetPINVOKE.BiometricData_GetTemplate(swigCPtr, (int)i__ItemType, (int)i__TemplateFormat);
    // A zero pointer returns null before any size query. Otherwise the size query sets the array
    // length and Marshal.Copy fills it, so a size of 0 yields an empty array.
    if( ret_ptr == System.IntPtr.Zero ) return null;
    byte[] ret = null;
    // Any exception during allocation or copying is written to the console and turned into a null
    // result. A null return therefore covers both the zero-pointer case and a failure here.
    try{
      ret = new byte[ PRINORA_WrapDotNetPINVOKE.BiometricData_GetTemplateSize(swigCPtr, (int)i__ItemType, (int)i__TemplateFormat) ];
      if( ret == null ) throw( new System.Exception("Couldn't create the template") );

      Marshal.Copy(ret_ptr, ret, 0, ret.Length);
    }
    catch(System.Exception ex) { System.Console.WriteLine("Exception for GetTemplate :\n"+ex.Message); return null; }
    return ret;
  }

  public virtual bool HasSegmentedImage(BiometricItemType i__ItemType) {
    if (PRINORA_WrapDotNetPINVOKE.BiometricData_HasSegmentedImage(swigCPtr, (int)i__ItemType) == 1) return true;
    else return false;
  }

  public virtual Image GetSegmentedImage(BiometricItemType i__ItemType) {
    Image ret = new Image(PRINORA_WrapDotNetPINVOKE.BiometricData_GetSegmentedImage(swigCPtr, (int)i__ItemType), false);
    if (PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Pending) throw PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}

}
