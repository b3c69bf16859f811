/*
 * Passes biometric item change notifications between native code and .NET. The default constructor
 * creates the native listener and registers delegates for the StateChanged and Closing methods a
 * subclass overrides. When native code fires, SwigDirectorStateChanged wraps the received pointer
 * in a BiometricItems without ownership and hands it to the virtual StateChanged. Calls made from
 * .NET pass the items back as a handle, a zero one for null.
 */
namespace ralsalio.prinora.api {

using System;
using System.Runtime.InteropServices;

/**   
 * Class to listen the biometric item informations.<br> 
 */  
internal class ItemStateListenerInternal : global::System.IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public ItemStateListenerInternal(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(ItemStateListenerInternal obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ItemStateListenerInternal() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          PRINORA_WrapDotNetPINVOKE.delete_ItemStateListenerInternal(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual void StateChanged(BiometricItems i__ChangedItems) {
    // Only the exact base type uses the plain native entry point; a subclass, including one whose
    // override calls base.StateChanged, uses the SwigExplicit one.
    if (this.GetType() == typeof(ItemStateListenerInternal))
      PRINORA_WrapDotNetPINVOKE.ItemStateListenerInternal_StateChanged(swigCPtr, BiometricItems.getCPtr(i__ChangedItems));
    else
      PRINORA_WrapDotNetPINVOKE.ItemStateListenerInternal_StateChangedSwigExplicitItemStateListenerInternal(swigCPtr, BiometricItems.getCPtr(i__ChangedItems));
    // After either native call, any exception recorded natively is thrown here.
    if (PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Pending) throw PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void Closing() {
    if (this.GetType() == typeof(ItemStateListenerInternal))
      PRINORA_WrapDotNetPINVOKE.ItemStateListenerInternal_Closing(swigCPtr);
    else
      PRINORA_WrapDotNetPINVOKE.ItemStateListenerInternal_ClosingSwigExplicitItemStateListenerInternal(swigCPtr);
  }

  public ItemStateListenerInternal() : this(PRINORA_WrapDotNetPINVOKE.new_ItemStateListenerInternal(), true) {
    SwigDirectorConnect();
  }

  private void SwigDirectorConnect() {
    if (SwigDerivedClassHasMethod("StateChanged", swigMethodTypes0))
      swigDelegate0 = new SwigDelegateItemStateListenerInternal_0(SwigDirectorStateChanged);
    if (SwigDerivedClassHasMethod("Closing", swigMethodTypes1))
      swigDelegate1 = new SwigDelegateItemStateListenerInternal_1(SwigDirectorClosing);
    // Delegates left null for methods no subclass declares are passed as null.
    PRINORA_WrapDotNetPINVOKE.ItemStateListenerInternal_director_connect(swigCPtr, swigDelegate0, swigDelegate1);
  }

  private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
    System.Reflection.MethodInfo methodInfo = this.GetType().GetMethod(methodName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, methodTypes, null);
    bool hasDerivedMethod = methodInfo.DeclaringType.IsSubclassOf(typeof(ItemStateListenerInternal));
    return hasDerivedMethod;
  }

  private void SwigDirectorStateChanged(IntPtr i__ChangedItems) {
    // With cMemoryOwn false, disposing or finalizing this wrapper zeroes its handle but never
    // deletes the native items.
    StateChanged(new BiometricItems(i__ChangedItems, false));
  }

  private void SwigDirectorClosing() {
    Closing();
  }

  public delegate void SwigDelegateItemStateListenerInternal_0(IntPtr i__ChangedItems);
  public delegate void SwigDelegateItemStateListenerInternal_1();

  private SwigDelegateItemStateListenerInternal_0 swigDelegate0;
  private SwigDelegateItemStateListenerInternal_1 swigDelegate1;

  /// <summary>
  /// Parameter list used to find a StateChanged override; an override must take exactly one
  /// BiometricItems for its delegate to be registered.
  /// </summary>
  private static Type[] swigMethodTypes0 = new Type[] { typeof(BiometricItems) };
  private static Type[] swigMethodTypes1 = new Type[] {  };
}

}
