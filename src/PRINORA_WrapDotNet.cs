namespace ralsalio.prinora.api {
/// <summary>
/// Has no members; native calls here go through PRINORA_WrapDotNetPINVOKE.
/// </summary>
public class PRINORA_WrapDotNet {
}

}
