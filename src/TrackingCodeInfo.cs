/// <summary>
/// Holds a tracking id and four encoded code strings in public fields; its read-only properties
/// return the id as stored and pass each string through Base64.Decode on every read, caching
/// nothing.
/// </summary>
public class TrackingCodeInfo
{
    /// <summary>
    /// Being public, this and the string fields stay writable even though their properties only
    /// have getters.
    /// </summary>
    public int _nTid;

    public string _strTrackingCode;

    public string _strAdjustCodeForGoogle;
    
    public string _strAdjustCodeForOne;

    public string _strAdjustCodeForIos;

    public int nTid {
        get {
            return _nTid;
        }
    }

    public string strTrackingCode {
        get {
            return Base64.Decode(_strTrackingCode);
        }
    }

    public string strAdjustCodeForGoogle {
        get {
            return Base64.Decode(_strAdjustCodeForGoogle);
        }
    }

    public string strAdjustCodeForOne {
        get {
            return Base64.Decode(_strAdjustCodeForOne);
        }
    }

    public string strAdjustCodeForIos {
        get {
            return Base64.Decode(_strAdjustCodeForIos);
        }
    }
}
