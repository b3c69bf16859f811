/*
 * Lets .NET code receive native live-preview callbacks by subclassing and overriding Live or
 * Closing. The parameterless constructor creates an owning native listener and connects delegates
 * only for the methods the subclass overrides. When native code calls back, the delegate wraps the
 * raw pointers in non-owning wrappers and calls the virtual method. Called on the base type
 * itself, Live and Closing invoke the native implementation; from a subclass the explicit variant
 * is used, so calling base does not loop back into the override.
 */
namespace ralsalio.prinora.api {

using System;
using System.Runtime.InteropServices;

internal class LiveListenerInternal : IDisposable {
  public LiveListenerInternal(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(LiveListenerInternal obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~LiveListenerInternal() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // The flag is cleared before the delete, so a repeated call cannot delete the listener
          // twice.
          swigCMemOwn = false;
          PRINORA_WrapDotNetPINVOKE.delete_LiveListenerInternal(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual void Live(AcquisitionDescriptor i__CorrespondingItem, Image i__Image, LiveData i__LiveData) {
    if (GetType() == typeof(LiveListenerInternal)) PRINORA_WrapDotNetPINVOKE.LiveListenerInternal_Live(swigCPtr, AcquisitionDescriptor.getCPtr(i__CorrespondingItem), Image.getCPtr(i__Image), LiveData.getCPtr(i__LiveData)); else PRINORA_WrapDotNetPINVOKE.LiveListenerInternal_LiveSwigExplicitLiveListenerInternal(swigCPtr, AcquisitionDescriptor.getCPtr(i__CorrespondingItem), Image.getCPtr(i__Image), LiveData.getCPtr(i__LiveData));
    if (PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Pending) throw PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void Closing() {
    if (GetType() == typeof(LiveListenerInternal)) PRINORA_WrapDotNetPINVOKE.LiveListenerInternal_Closing(swigCPtr); else PRINORA_WrapDotNetPINVOKE.LiveListenerInternal_ClosingSwigExplicitLiveListenerInternal(swigCPtr);
  }

  public LiveListenerInternal() : this(PRINORA_WrapDotNetPINVOKE.new_LiveListenerInternal(), true) {
    SwigDirectorConnect();
  }

  private void SwigDirectorConnect() {
    // Methods that are not overridden leave their delegate null, and the null is passed to
    // director_connect for that slot.
    if (SwigDerivedClassHasMethod("Live", swigMethodTypes0))
      swigDelegate0 = new SwigDelegateLiveListenerInternal_0(SwigDirectorLive);
    if (SwigDerivedClassHasMethod("Closing", swigMethodTypes1))
      swigDelegate1 = new SwigDelegateLiveListenerInternal_1(SwigDirectorClosing);
    PRINORA_WrapDotNetPINVOKE.LiveListenerInternal_director_connect(swigCPtr, swigDelegate0, swigDelegate1);
  }

  private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
    System.Reflection.MethodInfo methodInfo = GetType().GetMethod(methodName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, methodTypes, null);
    // The declaring type is a subclass only when the method is overridden. A subclass overriding
    // just Live sets swigDelegate0 and leaves swigDelegate1 null.
    bool hasDerivedMethod = methodInfo.DeclaringType.IsSubclassOf(typeof(LiveListenerInternal));
    return hasDerivedMethod;
  }

  private void SwigDirectorLive(IntPtr i__CorrespondingItem, IntPtr i__Image, IntPtr i__LiveData) {
    // The native arguments are wrapped as non-owning, so disposing these wrappers never deletes
    // the native objects.
    Live(new AcquisitionDescriptor(i__CorrespondingItem, false), new Image(i__Image, false), new LiveData(i__LiveData, false));
  }

  private void SwigDirectorClosing() {
    Closing();
  }

  public delegate void SwigDelegateLiveListenerInternal_0(IntPtr i__CorrespondingItem, IntPtr i__Image, IntPtr i__LiveData);
  public delegate void SwigDelegateLiveListenerInternal_1();

  private HandleRef swigCPtr;
  protected bool swigCMemOwn;
  /// <summary>
  /// The delegates are kept in fields so they stay reachable as long as this listener is, rather
  /// than being collected while the native side holds them.
  /// </summary>
  private SwigDelegateLiveListenerInternal_0 swigDelegate0;
  private SwigDelegateLiveListenerInternal_1 swigDelegate1;
  /// <summary>
  /// These signatures select the exact Live and Closing overloads the reflection check looks up.
  /// </summary>
  private static Type[] swigMethodTypes0 = new Type[] { typeof(AcquisitionDescriptor), typeof(Image), typeof(LiveData) };
  private static Type[] swigMethodTypes1 = new Type[] {  };
}

}
