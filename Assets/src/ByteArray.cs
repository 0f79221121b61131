using System.Text;

/// <summary>
/// Reads a data table file: big-endian ints and longs, strings as a 2-byte big-endian length
/// followed by that many UTF-8 bytes (as Java's DataOutput writes them).
/// </summary>
public class ByteArray
{
    private byte[] bytes;
    private int position;

    public ByteArray(byte[] bytes)
    {
        this.bytes = bytes;
    }

    public int readInt()
    {
        int val = (bytes[position] << 24) | (bytes[position + 1] << 16) | (bytes[position + 2] << 8) | bytes[position + 3];
        position += 4;
        return val;
    }

    public long readLong()
    {
        long high = (uint)readInt();
        long low = (uint)readInt();
        return (high << 32) | low;
    }

    public string readUTF()
    {
        int len = (bytes[position] << 8) | bytes[position + 1];
        string val = Encoding.UTF8.GetString(bytes, position + 2, len);
        position += 2 + len;
        return val;
    }
}
