/// <summary>
/// Holds one compile-time string constant naming a native platform library.
/// </summary>
internal struct QCARMacros
{
    public const string PLATFORM_DLL = "QCARWrapper";
}
