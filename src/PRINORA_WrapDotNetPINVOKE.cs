/*
 * Maps each export of the native module to a static extern. Each extern takes the native object as
 * a HandleRef first argument, passes enums as int, and returns created objects as raw IntPtr for a
 * wrapper class to own. Traffic also runs the other way: a nested helper hands ten error callbacks
 * to the module, and listener types connect managed delegates so native code can call their
 * overridable methods. Exceptions raised during a call wait in a thread-static slot until the
 * caller collects them after the extern returns.
 */
namespace ralsalio.prinora.api {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Declares every entry point of the native module PRINORA_WrapDotNet. A native error is handed to
/// the callback registered for its class, wrapped in that class and left pending; the calling
/// wrapper method rethrows it.
/// </summary>
internal class PRINORA_WrapDotNetPINVOKE {

  /// <summary>
  /// Keeps one delegate per exception class, and its static constructor passes all ten to the
  /// native module.
  /// </summary>
  protected class SWIGExceptionHelper {
    /// <summary>
    /// Native code calls this signature with a pointer to its error object. The pointer is the only
    /// data it carries, so any message has to be read from that object later.
    /// </summary>
    public delegate void ExceptionDelegate(IntPtr cPtr);

    /// <summary>
    /// The delegates sit in static fields so they stay reachable for the life of the process.
    /// Native code keeps only function pointers to them, and a delegate reclaimed by the garbage
    /// collector would leave those pointers dangling.
    /// </summary>
    static ExceptionDelegate cyteFenDelegate = new ExceptionDelegate(SetPendingCyteFenException);
    static ExceptionDelegate coreInitializationDelegate = new ExceptionDelegate(SetPendingCoreInitializationException);
    static ExceptionDelegate deviceEnumerationFailedDelegate = new ExceptionDelegate(SetPendingDeviceEnumerationFailedException);
    static ExceptionDelegate deviceErrorDelegate = new ExceptionDelegate(SetPendingDeviceErrorException);
    static ExceptionDelegate deviceFeatureUnavailableDelegate = new ExceptionDelegate(SetPendingDeviceFeatureUnavailableException);
    static ExceptionDelegate featureUnavailableDelegate = new ExceptionDelegate(SetPendingFeatureUnavailableException);
    static ExceptionDelegate internalDelegate = new ExceptionDelegate(SetPendingInternalException);
    static ExceptionDelegate invalidOrMissingLicenseDelegate = new ExceptionDelegate(SetPendingInvalidOrMissingLicenseException);
    static ExceptionDelegate memoryAllocationDelegate = new ExceptionDelegate(SetPendingMemoryAllocationException);
    static ExceptionDelegate parameterErrorDelegate = new ExceptionDelegate(SetPendingParameterErrorException);

    /// <summary>
    /// The arguments are positional. The ten delegates must arrive in the order the native side
    /// expects, or an error of one class would surface as a different managed exception type.
    /// </summary>
    [DllImport("PRINORA_WrapDotNet", EntryPoint="SWIGRegisterExceptionCallbacks_PRINORA_WrapDotNet")]
    public static extern void SWIGRegisterExceptionCallbacks_PRINORA_WrapDotNet(
                                ExceptionDelegate cyteFenDelegate,
                                ExceptionDelegate coreInitializationDelegate,
                                ExceptionDelegate deviceEnumerationFailedDelegate,
                                ExceptionDelegate deviceErrorDelegate,
                                ExceptionDelegate deviceFeatureUnavailableDelegate,
                                ExceptionDelegate featureUnavailableDelegate,
                                ExceptionDelegate internalDelegate,
                                ExceptionDelegate invalidOrMissingLicenseDelegate,
                                ExceptionDelegate memoryAllocationDelegate,
                                ExceptionDelegate parameterErrorDelegate);

    /// <summary>
    /// Runs on the thread that made the failing native call, while that call is still on the stack.
    /// It only records the exception; throwing here would unwind through native frames.
    /// </summary>
    static void SetPendingCyteFenException(IntPtr cPtr) {
      SWIGPendingException.Set(new CyteFenException(cPtr, true));
    }
    static void SetPendingCoreInitializationException(IntPtr cPtr) {
      SWIGPendingException.Set(new CoreInitializationException(cPtr, true));
    }
    static void SetPendingDeviceEnumerationFailedException(IntPtr cPtr) {
      SWIGPendingException.Set(new DeviceEnumerationFailedException(cPtr, true));
    }
    /// <summary>
    /// The tests expect this type in two cases: when an acquisition is created for a scanner that
    /// has not been initialized, and when an acquisition created with a null device is started.
    /// </summary>
    static void SetPendingDeviceErrorException(IntPtr cPtr) {
      SWIGPendingException.Set(new DeviceErrorException(cPtr, true));
    }
    static void SetPendingDeviceFeatureUnavailableException(IntPtr cPtr) {
      SWIGPendingException.Set(new DeviceFeatureUnavailableException(cPtr, true));
    }
    /// <summary>
    /// The tests expect this type when CaptureImage is called before the first StartOrContinue, and
    /// when StartOrContinue is called after the acquisition has completed or been aborted.
    /// </summary>
    static void SetPendingFeatureUnavailableException(IntPtr cPtr) {
      SWIGPendingException.Set(new FeatureUnavailableException(cPtr, true));
    }
    static void SetPendingInternalException(IntPtr cPtr) {
      SWIGPendingException.Set(new InternalException(cPtr, true));
    }
    static void SetPendingInvalidOrMissingLicenseException(IntPtr cPtr) {
      SWIGPendingException.Set(new InvalidOrMissingLicenseException(cPtr, true));
    }
    static void SetPendingMemoryAllocationException(IntPtr cPtr) {
      SWIGPendingException.Set(new MemoryAllocationException(cPtr, true));
    }
    /// <summary>
    /// The tests expect this type when CycleItemState names an item that is outside the
    /// acquisition's scenario.
    /// </summary>
    static void SetPendingParameterErrorException(IntPtr cPtr) {
      SWIGPendingException.Set(new ParameterErrorException(cPtr, true));
    }

    /// <summary>
    /// Runs once, before the helper is first used. If the native module cannot be loaded, the
    /// extern call throws here, and the failure reaches the first code that touches the outer class
    /// as a TypeInitializationException.
    /// </summary>
    static SWIGExceptionHelper() {
      SWIGRegisterExceptionCallbacks_PRINORA_WrapDotNet(
                                cyteFenDelegate,
                                coreInitializationDelegate,
                                deviceEnumerationFailedDelegate,
                                deviceErrorDelegate,
                                deviceFeatureUnavailableDelegate,
                                featureUnavailableDelegate,
                                internalDelegate,
                                invalidOrMissingLicenseDelegate,
                                memoryAllocationDelegate,
                                parameterErrorDelegate);
    }
  }

  // Built when the class is first used, so the callbacks are registered before any native call.
  protected static SWIGExceptionHelper swigExceptionHelper = new SWIGExceptionHelper();

  /// <summary>
  /// Holds the exception a native call raised, one per thread, until the wrapper rethrows it.
  /// </summary>
  public class SWIGPendingException {
    /// <summary>
    /// ThreadStatic gives each thread its own slot, so an error raised on one thread is never
    /// thrown on another. The initializer applies only to the first thread, but every other thread
    /// starts from the default null, which is the same value.
    /// </summary>
    [ThreadStatic]
    private static Exception pendingException = null;

    /// <summary>
    /// Stays true until Retrieve, or Set with null, empties the slot on this thread.
    /// </summary>
    public static bool Pending {
      get { return pendingException != null; }
    }

    /// <summary>
    /// Overwrites without checking. A second error raised before Retrieve replaces the first, which
    /// is then lost.
    /// </summary>
    public static void Set(Exception e) {
      pendingException = e;
    }

    public static Exception Retrieve() {
      Exception e = pendingException;
      // Clearing the slot makes Retrieve one-shot: a second call returns null, so the same
      // exception is never thrown twice. Returns null when nothing is pending.
      pendingException = null;
      return e;
    }
  }

  /// <summary>
  /// A HandleRef keeps its managed wrapper reachable until the call returns, so a finalizer cannot
  /// delete the native object in the middle of a call. The byte array reaches native code as a
  /// pointer to its elements that is valid only during this call, so native code must copy any part
  /// it keeps.
  /// </summary>
  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_new_CoreInternal")]
  public static extern IntPtr new_CoreInternal(HandleRef jarg1, int jarg2, byte[] jarg3, uint jarg4);

  /// <summary>
  /// Frees the native object, after which the handle points at freed memory. The owning wrapper
  /// must drop its pointer and must not delete the object a second time.
  /// </summary>
  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_delete_CoreInternal")]
  public static extern void delete_CoreInternal(HandleRef jarg1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_CoreInternal_Close")]
  public static extern void CoreInternal_Close(HandleRef jarg1);

  /// <summary>
  /// The listener's own handle is passed. The tests receive notifications long after registering,
  /// so the managed listener has to stay alive while it is registered.
  /// </summary>
  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_CoreInternal_RegisterDeviceStateListener")]
  public static extern void CoreInternal_RegisterDeviceStateListener(HandleRef jarg1, HandleRef jarg2);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_CoreInternal_UnregisterDeviceStateListener")]
  public static extern void CoreInternal_UnregisterDeviceStateListener(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// The string names the device. The tests pass null and get an acquisition that is created but
  /// fails when started. By default, a string argument is marshaled as an ANSI copy that lasts for
  /// the duration of the call.
  /// </summary>
  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_CoreInternal_CreateAcquisition")]
  public static extern IntPtr CoreInternal_CreateAcquisition(HandleRef jarg1, HandleRef jarg2, string jarg3);

  /// <summary>
  /// The tests call this for a device before CreateAcquisition on it; without it, creation throws
  /// DeviceErrorException.
  /// </summary>
  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_CoreInternal_InitializeDevice")]
  public static extern void CoreInternal_InitializeDevice(HandleRef jarg1, string jarg2);

  /// <summary>
  /// Device names are read one index at a time rather than as an array, with this count as the
  /// companion of the next call.
  /// </summary>
  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_CoreInternal_GetNbDevice")]
  public static extern int CoreInternal_GetNbDevice(HandleRef jarg1);

  /// <summary>
  /// For a string return, the marshaler copies the native characters into a managed string and then
  /// frees the native buffer with CoTaskMemFree, so native code must allocate returned strings that
  /// way. The same holds for every string-returning extern below.
  /// </summary>
  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_CoreInternal_GetDeviceNameFromIndex")]
  public static extern string CoreInternal_GetDeviceNameFromIndex(HandleRef jarg1, int jarg2);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_CoreInternal_CloseDevice")]
  public static extern void CoreInternal_CloseDevice(HandleRef jarg1, string jarg2);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_CoreInternal_ForceDeviceCalibration")]
  public static extern void CoreInternal_ForceDeviceCalibration(HandleRef jarg1, string jarg2);

  /// <summary>
  /// By default, a bool return is marshaled as a four-byte Win32 BOOL. IsActivated and the Has
  /// methods of BiometricData instead return a raw int.
  /// </summary>
  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_CoreInternal_HasParameter")]
  public static extern bool CoreInternal_HasParameter(HandleRef jarg1, string jarg2);

  /// <summary>
  /// Parameter values cross as strings in both directions, so numeric settings are read and written
  /// as text.
  /// </summary>
  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_CoreInternal_GetParameter")]
  public static extern string CoreInternal_GetParameter(HandleRef jarg1, string jarg2);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_CoreInternal_SetParameter")]
  public static extern void CoreInternal_SetParameter(HandleRef jarg1, string jarg2, string jarg3);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_CoreInternal_SetDeviceUI")]
  public static extern void CoreInternal_SetDeviceUI(HandleRef jarg1, string jarg2, string jarg3);

  /// <summary>
  /// The object created here reaches managed code only through the director_connect call for its
  /// type.
  /// </summary>
  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_new_LogListenerInternal")]
  public static extern IntPtr new_LogListenerInternal();

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_delete_LogListenerInternal")]
  public static extern void delete_LogListenerInternal(HandleRef jarg1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_LogListenerInternal_ShowMessage")]
  public static extern void LogListenerInternal_ShowMessage(HandleRef jarg1, int jarg2, string jarg3);

  /// <summary>
  /// Takes one delegate, matching the single method of this listener. The other listener types take
  /// two: one for StateChanged or Live, and one for Closing. Each delegate must stay reachable for
  /// as long as native code may call it, for the same reason as the exception delegates.
  /// </summary>
  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_LogListenerInternal_director_connect")]
  public static extern void LogListenerInternal_director_connect(HandleRef jarg1, LogListenerInternal.SwigDelegateLogListenerInternal_0 delegate0);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_new_DeviceStateListenerInternal")]
  public static extern IntPtr new_DeviceStateListenerInternal();

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_delete_DeviceStateListenerInternal")]
  public static extern void delete_DeviceStateListenerInternal(HandleRef jarg1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_DeviceStateListenerInternal_StateChanged")]
  public static extern void DeviceStateListenerInternal_StateChanged(HandleRef jarg1, string jarg2, int jarg3);

  /// <summary>
  /// Each overridable listener method has two entry points with the same arguments: the plain one
  /// and a SwigExplicit one. Which of them a wrapper calls is decided outside this class.
  /// </summary>
  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_DeviceStateListenerInternal_StateChangedSwigExplicitDeviceStateListenerInternal")]
  public static extern void DeviceStateListenerInternal_StateChangedSwigExplicitDeviceStateListenerInternal(HandleRef jarg1, string jarg2, int jarg3);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_DeviceStateListenerInternal_Closing")]
  public static extern void DeviceStateListenerInternal_Closing(HandleRef jarg1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_DeviceStateListenerInternal_ClosingSwigExplicitDeviceStateListenerInternal")]
  public static extern void DeviceStateListenerInternal_ClosingSwigExplicitDeviceStateListenerInternal(HandleRef jarg1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_DeviceStateListenerInternal_director_connect")]
  public static extern void DeviceStateListenerInternal_director_connect(HandleRef jarg1, DeviceStateListenerInternal.SwigDelegateDeviceStateListenerInternal_0 delegate0, DeviceStateListenerInternal.SwigDelegateDeviceStateListenerInternal_1 delegate1);

  /// <summary>
  /// There are three constructors: empty, copy of another descriptor, and from an AcquisitionType
  /// passed as int. The tests show that the copy is independent, since deactivating an item on it
  /// leaves the source unchanged. An empty descriptor activates only the items later switched on.
  /// </summary>
  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_new_AcquisitionDescriptor__SWIG_0")]
  public static extern IntPtr new_AcquisitionDescriptor__SWIG_0();

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_new_AcquisitionDescriptor__SWIG_1")]
  public static extern IntPtr new_AcquisitionDescriptor__SWIG_1(HandleRef jarg1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_new_AcquisitionDescriptor__SWIG_2")]
  public static extern IntPtr new_AcquisitionDescriptor__SWIG_2(int jarg1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_delete_AcquisitionDescriptor")]
  public static extern void delete_AcquisitionDescriptor(HandleRef jarg1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_AcquisitionDescriptor_SetItemActivation")]
  public static extern void AcquisitionDescriptor_SetItemActivation(HandleRef jarg1, int jarg2, bool jarg3);

  /// <summary>
  /// Returns int rather than bool, so the wrapper has to turn the number into a truth value itself.
  /// </summary>
  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_AcquisitionDescriptor_IsActivated")]
  public static extern int AcquisitionDescriptor_IsActivated(HandleRef jarg1, int jarg2);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_delete_AcquisitionInternal")]
  public static extern void delete_AcquisitionInternal(HandleRef jarg1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_AcquisitionInternal_Close")]
  public static extern void AcquisitionInternal_Close(HandleRef jarg1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_AcquisitionInternal_RegisterItemStateListener")]
  public static extern void AcquisitionInternal_RegisterItemStateListener(HandleRef jarg1, HandleRef jarg2);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_AcquisitionInternal_UnregisterItemStateListener")]
  public static extern void AcquisitionInternal_UnregisterItemStateListener(HandleRef jarg1, HandleRef jarg2);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_AcquisitionInternal_RegisterAcquisitionStateListener")]
  public static extern void AcquisitionInternal_RegisterAcquisitionStateListener(HandleRef jarg1, HandleRef jarg2);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_AcquisitionInternal_UnregisterAcquisitionStateListener")]
  public static extern void AcquisitionInternal_UnregisterAcquisitionStateListener(HandleRef jarg1, HandleRef jarg2);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_AcquisitionInternal_RegisterLiveListener")]
  public static extern void AcquisitionInternal_RegisterLiveListener(HandleRef jarg1, HandleRef jarg2);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_AcquisitionInternal_UnregisterLiveListener")]
  public static extern void AcquisitionInternal_UnregisterLiveListener(HandleRef jarg1, HandleRef jarg2);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_AcquisitionInternal_StartOrContinue")]
  public static extern void AcquisitionInternal_StartOrContinue(HandleRef jarg1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_AcquisitionInternal_Abort")]
  public static extern void AcquisitionInternal_Abort(HandleRef jarg1);

  /// <summary>
  /// The tests show that repeated calls move an item from UNACQUIRED to UNAVAILABLE_TEMPORARLY,
  /// then to UNAVAILABLE_PERMANENTLY, and back to UNACQUIRED.
  /// </summary>
  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_AcquisitionInternal_CycleItemState")]
  public static extern void AcquisitionInternal_CycleItemState(HandleRef jarg1, int jarg2);

  /// <summary>
  /// The flag crosses as a single byte. The tests pass false to clear the mark: an item returns to
  /// UNACQUIRED only after its temporary mark is also cleared.
  /// </summary>
  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_AcquisitionInternal_SetItemAsPermanentlyUnavailable")]
  public static extern void AcquisitionInternal_SetItemAsPermanentlyUnavailable(HandleRef jarg1, int jarg2, byte jarg3);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_AcquisitionInternal_SetItemAsTemporarlyUnavailable")]
  public static extern void AcquisitionInternal_SetItemAsTemporarlyUnavailable(HandleRef jarg1, int jarg2, byte jarg3);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_AcquisitionInternal_GetItemState")]
  public static extern int AcquisitionInternal_GetItemState(HandleRef jarg1, int jarg2);

  /// <summary>
  /// The state and information getters return enum values as int, and the wrapper casts them back.
  /// </summary>
  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_AcquisitionInternal_GetAcquisitionState")]
  public static extern int AcquisitionInternal_GetAcquisitionState(HandleRef jarg1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_AcquisitionInternal_GetAcquisitionInformation")]
  public static extern int AcquisitionInternal_GetAcquisitionInformation(HandleRef jarg1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_AcquisitionInternal_GetDeviceID")]
  public static extern string AcquisitionInternal_GetDeviceID(HandleRef jarg1);

  /// <summary>
  /// The tests require Acquisition.GetCore to return the very Core object that created the
  /// acquisition, so this pointer has to be mapped back to that object rather than wrapped anew.
  /// </summary>
  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_AcquisitionInternal_GetCore")]
  public static extern IntPtr AcquisitionInternal_GetCore(HandleRef jarg1);

  /// <summary>
  /// According to the tests, only items activated in the given descriptor are bypassed. Bypassing
  /// every remaining KO item lets the acquisition move on.
  /// </summary>
  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_AcquisitionInternal_BypassControls")]
  public static extern void AcquisitionInternal_BypassControls(HandleRef jarg1, HandleRef jarg2);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_AcquisitionInternal_CaptureImage")]
  public static extern void AcquisitionInternal_CaptureImage(HandleRef jarg1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_AcquisitionInternal_HasCaptures")]
  public static extern bool AcquisitionInternal_HasCaptures(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Best and all captures are separate lists with separate counts, each limited to the items of
  /// the descriptor passed, so an index read from one count belongs only to its matching FromIndex
  /// call.
  /// </summary>
  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_AcquisitionInternal_GetNbBestCaptures")]
  public static extern int AcquisitionInternal_GetNbBestCaptures(HandleRef jarg1, HandleRef jarg2);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_AcquisitionInternal_GetBestCaptureFromIndex")]
  public static extern IntPtr AcquisitionInternal_GetBestCaptureFromIndex(HandleRef jarg1, HandleRef jarg2, int jarg3);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_AcquisitionInternal_GetNbAllCaptures")]
  public static extern int AcquisitionInternal_GetNbAllCaptures(HandleRef jarg1, HandleRef jarg2);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_AcquisitionInternal_GetAllCaptureFromIndex")]
  public static extern IntPtr AcquisitionInternal_GetAllCaptureFromIndex(HandleRef jarg1, HandleRef jarg2, int jarg3);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_new_ItemStateListenerInternal")]
  public static extern IntPtr new_ItemStateListenerInternal();

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_delete_ItemStateListenerInternal")]
  public static extern void delete_ItemStateListenerInternal(HandleRef jarg1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_ItemStateListenerInternal_StateChanged")]
  public static extern void ItemStateListenerInternal_StateChanged(HandleRef jarg1, HandleRef jarg2);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_ItemStateListenerInternal_StateChangedSwigExplicitItemStateListenerInternal")]
  public static extern void ItemStateListenerInternal_StateChangedSwigExplicitItemStateListenerInternal(HandleRef jarg1, HandleRef jarg2);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_ItemStateListenerInternal_Closing")]
  public static extern void ItemStateListenerInternal_Closing(HandleRef jarg1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_ItemStateListenerInternal_ClosingSwigExplicitItemStateListenerInternal")]
  public static extern void ItemStateListenerInternal_ClosingSwigExplicitItemStateListenerInternal(HandleRef jarg1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_ItemStateListenerInternal_director_connect")]
  public static extern void ItemStateListenerInternal_director_connect(HandleRef jarg1, ItemStateListenerInternal.SwigDelegateItemStateListenerInternal_0 delegate0, ItemStateListenerInternal.SwigDelegateItemStateListenerInternal_1 delegate1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_new_AcquisitionStateListenerInternal")]
  public static extern IntPtr new_AcquisitionStateListenerInternal();

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_delete_AcquisitionStateListenerInternal")]
  public static extern void delete_AcquisitionStateListenerInternal(HandleRef jarg1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_AcquisitionStateListenerInternal_StateChanged")]
  public static extern void AcquisitionStateListenerInternal_StateChanged(HandleRef jarg1, int jarg2);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_AcquisitionStateListenerInternal_StateChangedSwigExplicitAcquisitionStateListenerInternal")]
  public static extern void AcquisitionStateListenerInternal_StateChangedSwigExplicitAcquisitionStateListenerInternal(HandleRef jarg1, int jarg2);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_AcquisitionStateListenerInternal_Closing")]
  public static extern void AcquisitionStateListenerInternal_Closing(HandleRef jarg1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_AcquisitionStateListenerInternal_ClosingSwigExplicitAcquisitionStateListenerInternal")]
  public static extern void AcquisitionStateListenerInternal_ClosingSwigExplicitAcquisitionStateListenerInternal(HandleRef jarg1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_AcquisitionStateListenerInternal_director_connect")]
  public static extern void AcquisitionStateListenerInternal_director_connect(HandleRef jarg1, AcquisitionStateListenerInternal.SwigDelegateAcquisitionStateListenerInternal_0 delegate0, AcquisitionStateListenerInternal.SwigDelegateAcquisitionStateListenerInternal_1 delegate1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_new_LiveListenerInternal")]
  public static extern IntPtr new_LiveListenerInternal();

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_delete_LiveListenerInternal")]
  public static extern void delete_LiveListenerInternal(HandleRef jarg1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_LiveListenerInternal_Live")]
  public static extern void LiveListenerInternal_Live(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_LiveListenerInternal_LiveSwigExplicitLiveListenerInternal")]
  public static extern void LiveListenerInternal_LiveSwigExplicitLiveListenerInternal(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_LiveListenerInternal_Closing")]
  public static extern void LiveListenerInternal_Closing(HandleRef jarg1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_LiveListenerInternal_ClosingSwigExplicitLiveListenerInternal")]
  public static extern void LiveListenerInternal_ClosingSwigExplicitLiveListenerInternal(HandleRef jarg1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_LiveListenerInternal_director_connect")]
  public static extern void LiveListenerInternal_director_connect(HandleRef jarg1, LiveListenerInternal.SwigDelegateLiveListenerInternal_0 delegate0, LiveListenerInternal.SwigDelegateLiveListenerInternal_1 delegate1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_delete_BiometricItems")]
  public static extern void delete_BiometricItems(HandleRef jarg1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_BiometricItems_IsModified")]
  public static extern int BiometricItems_IsModified(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Returns uint, while the capture and device counts return int.
  /// </summary>
  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_BiometricItems_GetNbItems")]
  public static extern uint BiometricItems_GetNbItems(HandleRef jarg1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_BiometricItems_GetNewState")]
  public static extern int BiometricItems_GetNewState(HandleRef jarg1, int jarg2);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_delete_BiometricData")]
  public static extern void delete_BiometricData(HandleRef jarg1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_BiometricData_GetImage")]
  public static extern IntPtr BiometricData_GetImage(HandleRef jarg1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_BiometricData_HasImage")]
  public static extern int BiometricData_HasImage(HandleRef jarg1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_BiometricData_GetDescriptor")]
  public static extern IntPtr BiometricData_GetDescriptor(HandleRef jarg1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_BiometricData_HasTemplate")]
  public static extern int BiometricData_HasTemplate(HandleRef jarg1, int jarg2, int jarg3);

  /// <summary>
  /// Size and pointer are read separately for the same item and format. The caller copies that many
  /// bytes from the pointer, for example with Marshal.Copy, to build the managed byte array that
  /// the public GetTemplate returns.
  /// </summary>
  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_BiometricData_GetTemplateSize")]
  public static extern uint BiometricData_GetTemplateSize(HandleRef jarg1, int jarg2, int jarg3);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_BiometricData_GetTemplate")]
  public static extern IntPtr BiometricData_GetTemplate(HandleRef jarg1, int jarg2, int jarg3);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_BiometricData_HasSegmentedImage")]
  public static extern int BiometricData_HasSegmentedImage(HandleRef jarg1, int jarg2);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_BiometricData_GetSegmentedImage")]
  public static extern IntPtr BiometricData_GetSegmentedImage(HandleRef jarg1, int jarg2);

  /// <summary>
  /// Takes the handle of an existing Image rather than pixel data.
  /// </summary>
  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_new_Image")]
  public static extern IntPtr new_Image(HandleRef jarg1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_delete_Image")]
  public static extern void delete_Image(HandleRef jarg1);

  /// <summary>
  /// Only a raw pointer comes back. Width, height and bits per pixel come from the calls that
  /// follow and are needed to know how much memory to read.
  /// </summary>
  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_Image_GetPixels")]
  public static extern IntPtr Image_GetPixels(HandleRef jarg1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_Image_GetWidth")]
  public static extern uint Image_GetWidth(HandleRef jarg1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_Image_GetHeight")]
  public static extern uint Image_GetHeight(HandleRef jarg1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_Image_GetPixelFormat")]
  public static extern int Image_GetPixelFormat(HandleRef jarg1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_Image_GetBitsPerPixel")]
  public static extern uint Image_GetBitsPerPixel(HandleRef jarg1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_Image_GetResolution")]
  public static extern float Image_GetResolution(HandleRef jarg1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_Image_GetAcquisitionDescriptor")]
  public static extern IntPtr Image_GetAcquisitionDescriptor(HandleRef jarg1);

  /// <summary>
  /// GetAs and GetAsSize form a pointer and size pair for one format, like the template pair above.
  /// </summary>
  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_Image_GetAs")]
  public static extern IntPtr Image_GetAs(HandleRef jarg1, int jarg2);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_Image_GetAsSize")]
  public static extern uint Image_GetAsSize(HandleRef jarg1, int jarg2);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_delete_LiveData")]
  public static extern void delete_LiveData(HandleRef jarg1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_LiveData_GetPlacementInformation")]
  public static extern int LiveData_GetPlacementInformation(HandleRef jarg1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_LiveData_IsTooStretched")]
  public static extern int LiveData_IsTooStretched(HandleRef jarg1);

  /// <summary>
  /// Paired with GetErrorMask, mirroring the Has and Get pairs on BiometricData.
  /// </summary>
  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_LiveData_HasErrorMask")]
  public static extern bool LiveData_HasErrorMask(HandleRef jarg1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_LiveData_GetErrorMask")]
  public static extern IntPtr LiveData_GetErrorMask(HandleRef jarg1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_delete_CyteFenException")]
  public static extern void delete_CyteFenException(HandleRef jarg1);

  /// <summary>
  /// Only the base exception exposes a message. Each of the nine derived classes has just a delete
  /// and an Upcast.
  /// </summary>
  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_CyteFenException_getErrorMessage")]
  public static extern string CyteFenException_getErrorMessage(HandleRef jarg1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_delete_CoreInitializationException")]
  public static extern void delete_CoreInitializationException(HandleRef jarg1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_delete_DeviceEnumerationFailedException")]
  public static extern void delete_DeviceEnumerationFailedException(HandleRef jarg1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_delete_DeviceErrorException")]
  public static extern void delete_DeviceErrorException(HandleRef jarg1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_delete_DeviceFeatureUnavailableException")]
  public static extern void delete_DeviceFeatureUnavailableException(HandleRef jarg1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_delete_FeatureUnavailableException")]
  public static extern void delete_FeatureUnavailableException(HandleRef jarg1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_delete_InternalException")]
  public static extern void delete_InternalException(HandleRef jarg1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_delete_InvalidOrMissingLicenseException")]
  public static extern void delete_InvalidOrMissingLicenseException(HandleRef jarg1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_delete_MemoryAllocationException")]
  public static extern void delete_MemoryAllocationException(HandleRef jarg1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_delete_ParameterErrorException")]
  public static extern void delete_ParameterErrorException(HandleRef jarg1);

  /// <summary>
  /// Converts a pointer to a derived native exception into a pointer to its CyteFenException base,
  /// which is what base-class calls such as getErrorMessage must receive. It takes a raw IntPtr, so
  /// no managed wrapper is kept alive during the call.
  /// </summary>
  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_CoreInitializationExceptionUpcast")]
  public static extern IntPtr CoreInitializationExceptionUpcast(IntPtr jarg1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_DeviceEnumerationFailedExceptionUpcast")]
  public static extern IntPtr DeviceEnumerationFailedExceptionUpcast(IntPtr jarg1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_DeviceErrorExceptionUpcast")]
  public static extern IntPtr DeviceErrorExceptionUpcast(IntPtr jarg1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_DeviceFeatureUnavailableExceptionUpcast")]
  public static extern IntPtr DeviceFeatureUnavailableExceptionUpcast(IntPtr jarg1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_FeatureUnavailableExceptionUpcast")]
  public static extern IntPtr FeatureUnavailableExceptionUpcast(IntPtr jarg1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_InternalExceptionUpcast")]
  public static extern IntPtr InternalExceptionUpcast(IntPtr jarg1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_InvalidOrMissingLicenseExceptionUpcast")]
  public static extern IntPtr InvalidOrMissingLicenseExceptionUpcast(IntPtr jarg1);

  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_MemoryAllocationExceptionUpcast")]
  public static extern IntPtr MemoryAllocationExceptionUpcast(IntPtr jarg1);

  /// <summary>
  /// The last of the nine upcasts: every exception class in the callback registration except the
  /// base class has exactly one.
  /// </summary>
  [DllImport("PRINORA_WrapDotNet", EntryPoint="CSharp_ParameterErrorExceptionUpcast")]
  public static extern IntPtr ParameterErrorExceptionUpcast(IntPtr jarg1);
}

}
