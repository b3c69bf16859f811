/*
 * Bridges acquisition-state callbacks between native code and .NET. The default constructor
 * creates the native listener and then connects delegates for whichever of StateChanged and
 * Closing a subclass overrides. Native code calls those delegates, which turn the int state into
 * AcquisitionState and invoke the virtual method. Calls made from .NET go the other way, into a
 * native entry point chosen by the runtime type.
 */
namespace ralsalio.prinora.api {

using System;
using System.Runtime.InteropServices;

/**   
 * Class to listen the acquisition informations.<br> 
 */  
internal class AcquisitionStateListenerInternal : global::System.IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public AcquisitionStateListenerInternal(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(AcquisitionStateListenerInternal obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~AcquisitionStateListenerInternal() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      // Repeated calls, including the finalizer's, find a zero handle and skip the delete; a
      // wrapper made with cMemoryOwn false only zeroes its handle.
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          PRINORA_WrapDotNetPINVOKE.delete_AcquisitionStateListenerInternal(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual void StateChanged(AcquisitionState i__State) {
    // Only the exact base type calls the plain native method; any subclass, for example one whose
    // override calls base.StateChanged, goes through the SwigExplicit entry point.
    if (this.GetType() == typeof(AcquisitionStateListenerInternal))
      PRINORA_WrapDotNetPINVOKE.AcquisitionStateListenerInternal_StateChanged(swigCPtr, (int)i__State);
    else
      PRINORA_WrapDotNetPINVOKE.AcquisitionStateListenerInternal_StateChangedSwigExplicitAcquisitionStateListenerInternal(swigCPtr, (int)i__State);
  }

  public virtual void Closing() {
    if (this.GetType() == typeof(AcquisitionStateListenerInternal))
      PRINORA_WrapDotNetPINVOKE.AcquisitionStateListenerInternal_Closing(swigCPtr);
    else
      PRINORA_WrapDotNetPINVOKE.AcquisitionStateListenerInternal_ClosingSwigExplicitAcquisitionStateListenerInternal(swigCPtr);
  }

  public AcquisitionStateListenerInternal() : this(PRINORA_WrapDotNetPINVOKE.new_AcquisitionStateListenerInternal(), true) {
    SwigDirectorConnect();
  }

  private void SwigDirectorConnect() {
    if (SwigDerivedClassHasMethod("StateChanged", swigMethodTypes0))
      swigDelegate0 = new SwigDelegateAcquisitionStateListenerInternal_0(SwigDirectorStateChanged);
    if (SwigDerivedClassHasMethod("Closing", swigMethodTypes1))
      swigDelegate1 = new SwigDelegateAcquisitionStateListenerInternal_1(SwigDirectorClosing);
    PRINORA_WrapDotNetPINVOKE.AcquisitionStateListenerInternal_director_connect(swigCPtr, swigDelegate0, swigDelegate1);
  }

  private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
    System.Reflection.MethodInfo methodInfo = this.GetType().GetMethod(methodName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, methodTypes, null);
    // True only when the method found for these exact parameter types is declared in a subclass;
    // otherwise the delegate stays null and null is passed to the connect call.
    bool hasDerivedMethod = methodInfo.DeclaringType.IsSubclassOf(typeof(AcquisitionStateListenerInternal));
    return hasDerivedMethod;
  }

  private void SwigDirectorStateChanged(int i__State) {
    StateChanged((AcquisitionState)i__State);
  }

  private void SwigDirectorClosing() {
    Closing();
  }

  public delegate void SwigDelegateAcquisitionStateListenerInternal_0(int i__State);
  public delegate void SwigDelegateAcquisitionStateListenerInternal_1();

  /// <summary>
  /// Fields keep the delegates reachable for as long as this object after they are handed to native
  /// code.
  /// </summary>
  private SwigDelegateAcquisitionStateListenerInternal_0 swigDelegate0;
  private SwigDelegateAcquisitionStateListenerInternal_1 swigDelegate1;

  private static Type[] swigMethodTypes0 = new Type[] { typeof(AcquisitionState) };
  private static Type[] swigMethodTypes1 = new Type[] {  };
}

}
