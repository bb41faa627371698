// Stand-in for the UC game SDK (not the SDK): prints what it is given.
public static class UCGameSdk
{
    public static void submitExtendData(string type, string data)
    {
        UnityEngine.Debug.Log("UCGameSdk.submitExtendData " + type + " " + data);
    }
}
