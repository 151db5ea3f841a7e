/*
 * Reads little-endian integers, floats and length-prefixed ASCII strings from a Resources text
 * asset held in memory. Every read advances one shared cursor, so fields must be read in the order
 * they were written.
 */
using UnityEngine;
using System;
using System.Text;

public class ByteStreamReader
{
  public ByteStreamReader(string p)
  {
    TextAsset f = Resources.Load<TextAsset>(p);
    // A missing asset leaves the buffer null and Size at zero.
    if (f != null)
    {
      _p = 0;
      _d = f.bytes;
      _s = _d.Length;
      Resources.UnloadAsset(f);
    }
  }

  public string ReadLString()
  {
    int l = this.ReadShort();
    return this.ReadString(l);
  }

  public string ReadString(int pLength)
  {
    if (pLength <= 0)
      return "";

    String s = Encoding.ASCII.GetString(_d, _p, pLength);
    _p += pLength;
    return s;
  }

  public byte ReadByte()
  {
    byte b = _d[_p];
    _p++;
    return b;
  }

  public short ReadShort()
  {
    // The low byte comes first, so bytes FF FF give 65535, and the cast turns that into -1.
    int n = _d[_p]   | _d[_p + 1] << 8;
    _p += 2;
    return (short) n;
  }

  public int ReadInt()
  {
    int n = _d[_p]   | _d[_p + 1] << 8 | _d[_p + 2] << 16 | _d[_p + 3] << 24;
    _p += 4;
    return n;
  }

  public float ReadFloat()
  {
    float f = BitConverter.ToSingle(_d, _p);
    _p += 4;
    return f;
  }

  public int Size 	{ get { return (_s); } }

  // Document variables
  private byte[] _d;
  private int _s;
  private int _p;
}
