#region USING

using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;

#endregion

namespace LibSVC
{
    public static class Listes_SVC
    {

        
        /// <summary>
        /// mélange les items d'une liste
        /// On fait un shuffle en interne puisqu'on retourne des référence T, et pas la liste en tant que telle.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        public static void Shuffle<T>(this IList<T> list)
        {
            RNGCryptoServiceProvider provider = new RNGCryptoServiceProvider();
            int n = list.Count;
            while (n > 1)
            {
                byte[] box = new byte[4];
                // Rejection sampling removes modulo bias: only values below n * (UInt32.MaxValue / n)
                // are kept, so each remainder 0..n-1 then occurs equally often.
                do provider.GetBytes(box);
                while (!(BitConverter.ToUInt32(box, 0) < n * (UInt32.MaxValue / n)));
                int k = (int)(BitConverter.ToUInt32(box, 0) % n);
                // Fisher–Yates from the end: slot n takes a random item from 0..n, and everything
                // from n up is already final.
                n--;
                T value = list[k];
                list[k] = list[n];
                list[n] = value;
            }
        }

    }


}
