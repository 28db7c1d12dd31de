// Stands in for the Wwise Unity integration's AKRESULT (result codes of the sound engine calls).
public enum AKRESULT
{
    AK_Success = 1,
    AK_Fail = 2,
    AK_InvalidParameter = 31
}
