/*
 * Receives log messages from native code. The default constructor creates the native listener and,
 * if a subclass overrides ShowMessage(LogLevel, string), registers a delegate through which native
 * code delivers each message level and text. Unlike the other listeners it has one callback and no
 * separate explicit entry point.
 */
namespace ralsalio.prinora.api {

using System;
using System.Runtime.InteropServices;

/**   
 * The log manager sends logs by calling ShowMessage(..) when a log is to show<br> 
 */  
internal class LogListenerInternal : global::System.IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  public LogListenerInternal(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public static HandleRef getCPtr(LogListenerInternal obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~LogListenerInternal() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          PRINORA_WrapDotNetPINVOKE.delete_LogListenerInternal(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual void ShowMessage(LogLevel i__MessageLevel, string i__Message) {
    // Always calls the same native method, whatever the runtime type, then throws any exception
    // the native side recorded.
    PRINORA_WrapDotNetPINVOKE.LogListenerInternal_ShowMessage(swigCPtr, (int)i__MessageLevel, i__Message);
    if (PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Pending) throw PRINORA_WrapDotNetPINVOKE.SWIGPendingException.Retrieve();
  }

  public LogListenerInternal() : this(PRINORA_WrapDotNetPINVOKE.new_LogListenerInternal(), true) {
    SwigDirectorConnect();
  }

  private void SwigDirectorConnect() {
    if (SwigDerivedClassHasMethod("ShowMessage", swigMethodTypes0))
      swigDelegate0 = new SwigDelegateLogListenerInternal_0(SwigDirectorShowMessage);
    // If no subclass declares ShowMessage, swigDelegate0 is still null here and null is passed.
    PRINORA_WrapDotNetPINVOKE.LogListenerInternal_director_connect(swigCPtr, swigDelegate0);
  }

  private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
    System.Reflection.MethodInfo methodInfo = this.GetType().GetMethod(methodName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, methodTypes, null);
    bool hasDerivedMethod = methodInfo.DeclaringType.IsSubclassOf(typeof(LogListenerInternal));
    return hasDerivedMethod;
  }

  private void SwigDirectorShowMessage(int i__MessageLevel, string i__Message) {
    // An int level outside the named LogLevel members is cast through unchanged.
    ShowMessage((LogLevel)i__MessageLevel, i__Message);
  }

  public delegate void SwigDelegateLogListenerInternal_0(int i__MessageLevel, string i__Message);

  /// <summary>
  /// Kept in a field so the delegate handed to native code stays reachable with this object.
  /// </summary>
  private SwigDelegateLogListenerInternal_0 swigDelegate0;

  private static Type[] swigMethodTypes0 = new Type[] { typeof(LogLevel), typeof(string) };
}

}
