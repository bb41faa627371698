/*
 * Builds and parses one network packet in a growable byte buffer. For sending, the msgId
 * constructor writes a zero length placeholder and the ID, Write calls append the body, and
 * SetPackage fills in the length and encrypts the body in place. For receiving, the raw bytes are
 * written in, HandlePakage decrypts the body and sets msgID, and the Read calls consume the body
 * from the read cursor. Both cursors share the buffer, so typed reads throw instead of passing
 * writePos_.
 */
using System;
using System.Text;

/**
 * @brief 网络消息流
 * 包格式：[UInt16 包长][UInt16 消息号][包体]，数值为小端；发送前包体由 EncryPack.Pack 加密，收到后由 EncryPack.Unpack 解密
 */
public class BinaryStream
{
    /// <summary>
    /// Two bytes of length plus two bytes of message ID; the body starts at this offset.
    /// </summary>
    public const int HEAD_SIZE = 4;
    private byte[] buffer_ = new byte[256];
    private int writePos_ = 0;
    private int readPos_ = 0;
    public UInt16 msgID;

    public BinaryStream()
    {
    }

    public BinaryStream(UInt16 msgId)
    {
        msgID = msgId;
        WriteUShort(0);
        WriteUShort(msgId);
    }

    /// <summary>
    /// The whole packet size written so far, including the header.
    /// </summary>
    public UInt16 Length
    {
        get { return (UInt16)writePos_; }
    }

    public void Clear()
    {
        // Keeps the grown buffer; only the cursors reset.
        writePos_ = 0;
        readPos_ = 0;
    }

    public void SetReadPos(int pos)
    {
        readPos_ = pos;
    }

    //发送前：写入包长，加密包体
    public void SetPackage()
    {
        // The stored length includes the header: a 6-byte body gives 10, written low byte first as
        // 10, 0. Call this only once the body is complete, because later writes are neither
        // counted nor encrypted.
        int len = writePos_;
        buffer_[0] = (byte)len;
        buffer_[1] = (byte)(len >> 8);
        byte[] body = EncryPack.Pack(Slice(HEAD_SIZE, len - HEAD_SIZE), len - HEAD_SIZE);
        Array.Copy(body, 0, buffer_, HEAD_SIZE, body.Length);
    }

    //收到后：按包长解密包体，读位置停在消息号上
    public void HandlePakage()
    {
        readPos_ = 0;
        // Trusts the header only up to the bytes actually received and drops any bytes after it.
        // The read cursor ends at 2, on the message ID.
        int len = Math.Min(ReadUInt16(), writePos_);
        writePos_ = len;
        byte[] body = EncryPack.Unpack(Slice(HEAD_SIZE, len - HEAD_SIZE), len - HEAD_SIZE);
        Array.Copy(body, 0, buffer_, HEAD_SIZE, body.Length);
        msgID = (UInt16)(buffer_[2] | buffer_[3] << 8);
    }

    private byte[] Slice(int from, int count)
    {
        // A negative count yields an empty array instead of an exception.
        byte[] result = new byte[Math.Max(count, 0)];
        Array.Copy(buffer_, from, result, 0, result.Length);
        return result;
    }

    private void Reserve(int count)
    {
        if (writePos_ + count > buffer_.Length)
        {
            // Doubles the buffer, or grows it to the exact need if that is larger. For example,
            // 256 bytes with 250 used and 10 more needed becomes 512.
            Array.Resize(ref buffer_, Math.Max(buffer_.Length * 2, writePos_ + count));
        }
    }

    public void Write(byte[] data, int offset, int count)
    {
        Reserve(count);
        Array.Copy(data, offset, buffer_, writePos_, count);
        writePos_ += count;
    }

    public void Write(BinaryStream stream, int count)
    {
        Write(stream.buffer_, 0, count);
    }

    public int Read(byte[] data, int offset, int count)
    {
        // Unlike the typed reads, this returns fewer bytes at the end of the data instead of
        // throwing.
        count = Math.Min(count, writePos_ - readPos_);
        Array.Copy(buffer_, readPos_, data, offset, count);
        readPos_ += count;
        return count;
    }

    private void Need(int count)
    {
        if (readPos_ + count > writePos_)
        {
            throw new IndexOutOfRangeException("BinaryStream read past end");
        }
    }

    public void WriteByte(byte value)
    {
        Reserve(1);
        buffer_[writePos_++] = value;
    }

    public void WriteUShort(UInt16 value)
    {
        Write(BitConverter.GetBytes(value), 0, 2);
    }

    public void WriteUint(UInt32 value)
    {
        Write(BitConverter.GetBytes(value), 0, 4);
    }

    public void WriteFloat(float value)
    {
        Write(BitConverter.GetBytes(value), 0, 4);
    }

    //字符串：[UInt16 字节数][UTF-8]
    public void WriteString(string value)
    {
        // A null string is written as an empty one, that is, a zero length prefix and no bytes.
        byte[] bytes = Encoding.UTF8.GetBytes(value ?? string.Empty);
        WriteUShort((UInt16)bytes.Length);
        Write(bytes, 0, bytes.Length);
    }

    public byte ReadByte()
    {
        Need(1);
        return buffer_[readPos_++];
    }

    public UInt16 ReadUInt16()
    {
        Need(2);
        UInt16 value = BitConverter.ToUInt16(buffer_, readPos_);
        readPos_ += 2;
        return value;
    }

    public UInt32 ReadUInt32()
    {
        Need(4);
        UInt32 value = BitConverter.ToUInt32(buffer_, readPos_);
        readPos_ += 4;
        return value;
    }

    public float ReadFloat()
    {
        Need(4);
        float value = BitConverter.ToSingle(buffer_, readPos_);
        readPos_ += 4;
        return value;
    }

    public string ReadString()
    {
        int len = ReadUInt16();
        Need(len);
        string value = Encoding.UTF8.GetString(buffer_, readPos_, len);
        readPos_ += len;
        return value;
    }
}
