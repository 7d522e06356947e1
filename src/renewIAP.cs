public static partial class ServerFunction
{
    public partial class renewIAP : IAP_Instance
    {
    }
}
