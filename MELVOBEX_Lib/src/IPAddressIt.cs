/*
 * An IPv4 address that can step through a subnet and be compared octet by octet. The mask is given
 * as bytes. ++ adds one to the host part only, wrapping back to the network address after the last
 * host. < and > order addresses from the first octet to the last.
 */
using System;
using System.Net.Sockets;
using System.Net;

namespace MELVOBEX
{
    class IPAddressIt : IPAddress
    {
        /// <summary>
        /// One mask byte per address octet, where set bits mark the network part. Until SetMask is
        /// called all four bytes are zero, so every bit is treated as host.
        /// </summary>
        byte[] maskByte;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="addr">アドレス値</param>
        public IPAddressIt(Int64 addr) : base(addr) 
        { 
            this.maskByte = new byte[4];
        }

        public void SetMask(byte[] mask)
        {
            // The array is stored as given and must have at least as many entries as the address
            // has bytes.
            this.maskByte = mask;
        }

        /// <summary>
        /// インクリメント演算子のオーバーロード
        /// </summary>
        /// <param name="obj">対象となるIPAddressオブジェクト</param>
        /// <returns>出力後のIPAddressオブジェクト</returns>
        public static IPAddressIt operator ++(IPAddressIt obj)
        {
            byte[] b = obj.GetAddressBytes();

            for (int i = b.Length - 1; 0 <= i; --i)
            {
                // True while this octet's host bits are not all ones, so the octet can take one
                // more. Otherwise its host bits are cleared and the carry moves to the octet
                // before.
                if (b[i] + 1 < (byte)(b[i] | ~obj.maskByte[i]) + 1)
                {
                    b[i] = (byte)(b[i] + 1);
                    break;
                }
                else
                {
                    b[i] = (byte)(b[i] & obj.maskByte[i]);
                }
            }

            // Rebuilds the address with the first octet in the lowest byte, the layout the Int64
            // constructor takes. obj is changed in place and then returned.
            obj.Address = 0;
            for (int i = 0; i < b.Length; ++i)
            {
                obj.Address |= ((long)b[i]) << 8 * i;
            }

            return obj;
        }

        /// <summary>
        /// less than演算のオーバーロード
        /// </summary>
        /// <param name="left">左辺オペランドのオブジェクト</param>
        /// <param name="right">右辺オペランドのオブジェクト</param>
        /// <returns>演算値</returns>
        public static bool operator <(IPAddressIt left, IPAddressIt right)
        {
            byte[] leftByte = left.GetAddressBytes();
            byte[] rightByte = right.GetAddressBytes();

            // Both addresses must have the same number of bytes. Equal addresses are not less than
            // each other.
            for (int i = 0; i < leftByte.Length; ++i)
            {
                if (leftByte[i] < rightByte[i])
                {
                    return true;
                }
                else if (leftByte[i] > rightByte[i])
                {
                    return false;
                }
            }

            // 全部等しい場合
            return false;
        }

        /// <summary>
        /// greater than演算のオーバーロード
        /// </summary>
        /// <param name="left">左辺オペランドのオブジェクト</param>
        /// <param name="right">右辺オペランドのオブジェクト</param>
        /// <returns>演算値</returns>
        public static bool operator >(IPAddressIt left, IPAddressIt right)
        {
            // C# requires > to be declared together with <, so it is defined by swapping the
            // operands.
            return right < left;
        }
    }
}
