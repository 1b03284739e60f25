/// <summary>
/// Plain data for one ad request and its outcome, passed between ad callbacks.
/// </summary>
public class ADResult
{
    public bool isSuccess;
    public ADFailReason failReason;
    public int errorCode;
}

public class ADContext
{
    public ADType type;
    public string slot;
    public int id;
    public ADResult result;
}
