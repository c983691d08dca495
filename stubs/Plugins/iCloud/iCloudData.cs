// Stand-in for the iCloud plugin's key-value record.
public class iCloudData
{
    public string key;

    public string stringValue;

    public bool IsEmpty
    {
        get { return string.IsNullOrEmpty(key) && string.IsNullOrEmpty(stringValue); }
    }
}
