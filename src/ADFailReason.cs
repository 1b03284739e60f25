/// <summary>
/// Why an ad gave no result; the Android side reports every failure as Error.
/// </summary>
public enum ADFailReason
{
    Error
}
