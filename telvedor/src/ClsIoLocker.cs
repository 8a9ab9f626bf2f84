/*
 * Keeps a set of locked IO numbers in insertion order, without duplicates. It stores the set
 * either as a "BlockedIO" XML element with one IO child per number or as a binary block. The
 * binary block is one count byte followed by two bytes per number from BitConverter.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;


namespace telvedor
{
    [Serializable()]
    public class ClsIoLocker
    {
        private List<int> m_LockedIos = new List<int>();

        public int LockCount
        {
            get
            {
                return m_LockedIos.Count;
            }
        }

        /// <summary>
        /// Locking a number that is already locked, or unlocking one that is not, does nothing.
        /// </summary>
        public void Block(int IoNr, bool BLocked)
        {
            if (BLocked)
            {
                if (!m_LockedIos.Contains(IoNr))
                {
                    m_LockedIos.Add(IoNr);
                }
            }
            else
            {
                if (m_LockedIos.Contains(IoNr))
                {
                    m_LockedIos.Remove(IoNr);
                }
            }
        }

        public bool IsLocked(int IoNr)
        {
            return m_LockedIos.Contains(IoNr);
        }

        public static ClsIoLocker FromXml(XmlNode Node)
        {
            ClsIoLocker Locker = new ClsIoLocker();
            foreach (XmlNode Nod in Node.ChildNodes)
            {
                // Each child's Nr attribute is parsed as a decimal integer.
                Locker.Block(Convert.ToInt32(Nod.Attributes["Nr"].Value), true);
            }
            return Locker;
        }


        public static ClsIoLocker FromStream(Stream ms)
        {
            ClsIoLocker Locker = new ClsIoLocker();
            // At the end of the stream nothing is read, and an empty locker is returned.
            if (ms.Position < ms.Length)
            {
                Byte Count = (byte)ms.ReadByte();
                for (int c = 0; c < Count; c++)
                {
                    Byte[] buf = new byte[2];
                    ms.Read(buf, 0, 2);
                    // Reads the two-byte layout that AppendToStream writes, in the machine byte
                    // order that BitConverter uses.
                    Int16 Nr = BitConverter.ToInt16(buf, 0);
                    Locker.Block(Nr, true);
                }
            }
            return Locker;
        }


        public XmlNode ToXml(XmlDocument Doc)
        {

            XmlNode Nod = Doc.CreateElement("BlockedIO");
            foreach (int IO in m_LockedIos)
            {
                Nod.AppendChild(Core5Funcs.AppendAtt(Doc.CreateElement("IO"), Doc, "Nr", IO.ToString()));
            }
            return Nod;
        }

        public void AppendToStream(Stream ms)
        {
            // Convert.ToByte throws OverflowException when more than 255 numbers are locked. For
            // example, 3 locks write 1 + 3 × 2 = 7 bytes.
            ms.Write(new byte[] { Convert.ToByte(m_LockedIos.Count) }, 0, 1);
            foreach (int IO in m_LockedIos)
            {
                // Each number is cast to Int16 and written as two bytes.
                Byte[] buf = BitConverter.GetBytes((Int16)IO);
                ms.Write(buf, 0, 2);
            }
        }
    }
}
