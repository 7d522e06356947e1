/*
 * Encodes an integer by adding a hash of a key string to it and then rearranging the 32 bits of
 * the sum through a lookup table.
 */
using System;

namespace encode
{
    class CEncryption
    {

        public static string EncryptionKey;

        private int[] arrayEncodeData = { 0,1,2,3,4,5,6,7,8,9,10,11,12,13,14,15,16,17,18,19,20,21,22,23,24,25,26,27,28,29,30,31 };

        public CEncryption()
        {
        }

        /// <summary>
        /// If encryptionKey is null, reading its Length throws. The addition of the key hash and
        /// data runs unchecked, so a sum past int.MaxValue wraps around.
        /// </summary>
        public int createEncode(string encryptionKey, int data)
        {
            int key = 0;
            key = getHash(encryptionKey, encryptionKey.Length);
            return getEncode(key + data);
        }

        public int getEncode(int num)
        {
            int i, data = 0, shift;
            
            for (i = 0; i < 32; i++)
            {
                // Bit i of the result takes its value from bit arrayEncodeData[i] of num.
                shift = (num >> arrayEncodeData[i]) & 1;
                data |= (shift & 1) << i;
            }
            
            return data;
        }

       

        public int getHash( string str, int len)
        {
            int hash = 0;
            int i;
            
            for (i = 0; i < len; i++)
            {
                // For the key "ab", the sum is 97*1 + 98*2 = 293. Since 293 >> 16 is 0, the
                // returned hash is 293.
                hash += System.Convert.ToInt32(str[i])* (i + 1);
            }
            
            return hash ^ (hash >> 16);
        }


    }
}
