/*
 * Parses and rebuilds an 8-byte SDO reply laid out as an error code byte, a 16-bit index, a
 * subindex byte, then a 32-bit data word. The constructor fills the fields through ReadData,
 * SetData does the same at an offset inside a larger buffer, and Serialize writes them back in
 * that order. The data word is kept twice: as dwData for Bit, sData and GetData, and as raw bytes
 * in byteValues for the typed getters.
 */
namespace obritia.be.Mk5msg {
  using System;
  using System.IO;

  public class Mk5SDORecord {

    public ushort wIndex { get; set; }

    /// <summary>
    /// X2 only sets a minimum width, so index 0x1A00 gives "1A00".
    /// </summary>
    public string sIndex { get { return wIndex.ToString("X2"); } }

    public byte SubIndex;
    public string sSubIndex { get { return SubIndex.ToString("X2"); } }

    protected byte bErrorCode;
    public string sErrorCode { get { return bErrorCode.ToString("X2"); } }

    protected uint dwData;
    /// <summary>
    /// X4 pads but never truncates: 0x1A gives "001A", while 0x12345 gives "12345".
    /// </summary>
    public string sData { get { return dwData.ToString("X4"); } }
    public int Int32Data { get { return BitConverter.ToInt32(byteValues, 0); } }
    public uint UInt32Data { get { return BitConverter.ToUInt32(byteValues, 0); } }
    /// <summary>
    /// Offset 2 reads the upper two data bytes, record bytes 6 and 7, exactly like Int16DataLeft.
    /// </summary>
    public short IOValue { get { return BitConverter.ToInt16(byteValues, 2); } }
    public ushort UInt16Data { get { return BitConverter.ToUInt16(byteValues, 0); } }
    public ushort UInt16DataLeft { get { return BitConverter.ToUInt16(byteValues, 2); } }
    public short Int16Data { get { return BitConverter.ToInt16(byteValues, 0); } }
    public short Int16DataLeft { get { return BitConverter.ToInt16(byteValues, 2); } }

    /// <summary>
    /// Copied from record bytes 4 to 7 together with dwData by ReadData and SetData; Serialize
    /// writes dwData, not this array.
    /// </summary>
    public Byte[] byteValues = new byte[4];


    public bool Bit(int index) {
      if(index < 0 || index>31) {
        throw new Exception("Mk5SDORecord : Bit : Please use the range [0,31] as bit index");
      }
      // Counts from the least significant bit, so dwData 0x08 with index 3 gives true.
      return ((this.dwData >> index) & 1) == 1 ? true : false;
    }

    /// <summary>
    /// Constructor 
    /// </summary>
    /// <param name="_buffer"></param>
    public Mk5SDORecord(byte[] _buffer) {
      this.ReadData(_buffer);
    }

    /// <summary>
    /// Same layout as ReadData but starting at position; the buffer needs at least position + 8
    /// bytes or the reads throw.
    /// </summary>
    public void SetData(byte[] buffer, int position) {
      bErrorCode = buffer[position];
      wIndex = BitConverter.ToUInt16(buffer, position + 1);
      SubIndex = buffer[position + 3];
      dwData = BitConverter.ToUInt32(buffer, position + 4);
      Array.Copy(buffer, position + 4, byteValues, 0, 4);
    }

    public uint GetData() {
      return dwData;
    }


    /// <summary>
    /// Returns whether the received SDO is valid.
    /// </summary>
    public bool IsValid {
      get {
        return (this.bErrorCode == 0 ? true : false);
      }
    }

    /// <summary>
    /// Read the message response
    /// </summary>
    /// <param name="buffer"></param>
    internal void ReadData(byte[] buffer) {
      // Needs at least 8 bytes; anything after byte 8 is ignored.
      int nIndex = 0;

      bErrorCode = buffer[nIndex++];
      wIndex = BitConverter.ToUInt16(buffer, nIndex);
      nIndex += 2;

      SubIndex = buffer[nIndex++];

      dwData = BitConverter.ToUInt32(buffer, nIndex);
      Array.Copy(buffer, nIndex, byteValues, 0, 4);
    }

    /// <summary>
    /// Serialize the message
    /// </summary>
    public byte[] Serialize() {
      // Writes 1 + 2 + 1 + 4 = 8 bytes in ReadData order, so the result can be passed back to the
      // constructor.
      using(MemoryStream memory = new MemoryStream()) {
        using(BinaryWriter b = new BinaryWriter(memory)) {
          b.Write(bErrorCode);
          b.Write(wIndex);
          b.Write(this.SubIndex);
          b.Write(dwData);
        }
        return memory.ToArray();
      }
    }
  } //class
}
