/// <summary>
/// Pack and Unpack each return a new array of source's first len bytes in reverse order, so either
/// undoes the other; len must not exceed source's length.
/// </summary>
public class EncryPack
{
    private EncryPack()
    {
    }

    public static byte[] Pack(byte[] source, long len)
    {
        byte[] result = new byte[len];
        for (int i = 0; i < len; i++)
        {
            result[i] = source[len - i - 1];
        }
        return result;
    }

    public static byte[] Unpack(byte[] source, long len)
    {
        byte[] result = new byte[len];
        for (int i = 0; i < len; i++)
        {
            result[i] = source[len - i - 1];
        }
        return result;
    }
}
