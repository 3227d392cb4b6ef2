/*
 * Describes a modding item to publish and writes that description as XML. The item holds a
 * visibility, title, description, content folder, preview file, tags and a published id, in a
 * struct laid out sequentially with one-byte packing. The constructor fills the fields and copies
 * the tags through SetTags. SaveToXML then serializes the whole struct to mod_info.xml inside the
 * content folder, waiting while that file is locked.
 */
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Xml.Serialization;

namespace LibMETIER.Modding
{
    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct ItemWorkshop
    {
        [Serializable]
        public struct ELimits
        {
            /// <summary>
            /// Character limits used as SizeConst for the fixed-size string fields when the struct
            /// is marshalled.
            /// </summary>
            public enum Type
            {
                TitleMaxLen = 128,
                DescMaxLen = 8000,
                PathMaxLen = 1024,
                TagMaxLen = 64,
                NbTagsMax = 64
            }
        }
        [Serializable]
        public struct EVisibility
        {
            public enum TypeVisibilite
            {
                Public = 0,
                FriendsOnly = 1,
                Private = 2,
                /// <summary>
                /// The aliases share the numeric values 0, 1 and 2, so Public, eVI_Public and
                /// PUBLIC are the same value.
                /// </summary>
                eVI_Public = Public, eVI_FriendsOnly = FriendsOnly, eVI_Private = Private, PUBLIC = Public
            }
        }


        public ItemWorkshop.EVisibility.TypeVisibilite m_eVisibility;
        /// <summary>
        /// ByValTStr makes the marshalled layout hold an inline buffer of TitleMaxLen (128)
        /// characters instead of a pointer.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)ELimits.Type.TitleMaxLen)]
        public string m_szTitle;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)ELimits.Type.DescMaxLen)]
        public string m_szDescription;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)ELimits.Type.PathMaxLen)]
        public string m_szContentFolder;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)ELimits.Type.PathMaxLen)]
        public string m_szPreviewFile;
        /// <summary>
        /// A reference type inside a struct: copies of an ItemWorkshop share the same list, so
        /// SetTags on one copy changes the tags seen by all of them.
        /// </summary>
        public List<string> m_aszTags;
        /// <summary>
        /// Set to 0 by the constructor; nothing in this struct assigns another value.
        /// </summary>
        public ulong m_PublishedFileId;

        public ItemWorkshop(EVisibility.TypeVisibilite visibility, string title, string description, string content,
            string preview, IList<string> tags)
        {
            m_eVisibility = visibility;
            m_szTitle = title;
            m_szDescription = description;
            m_szContentFolder = content;
            m_szPreviewFile = preview;
            m_aszTags = new List<string>();
            m_PublishedFileId = 0;
            SetTags(tags);
        }

        /// <summary>
        /// Appends to the existing list rather than replacing it, so calling it twice keeps both
        /// sets. It needs m_aszTags already created, which the constructor does just before calling
        /// it.
        /// </summary>
        public void SetTags(IList<string> tags)
        {
            foreach (string tag in tags)
            {
                m_aszTags.Add(tag);
            }
        }

        public void SaveToXML()
        {
            try
            {
                // The path is joined with a forward slash; for example, content folder "mods/a"
                // gives "mods/a/mod_info.xml".
                string folder = m_szContentFolder + "/mod_info.xml";

                // Attends que le fichier soit accessible avec une pause de 0,5 sec, donc il attends que le fichier soit déverouillé
                while (Files.IsFileLocked(new FileInfo(folder)))
                {
                    Thread.Sleep(TimeSpan.FromSeconds(0.5));
                }

                XmlSerializer serializer = new XmlSerializer(typeof(ItemWorkshop));
                // false means overwrite: any existing mod_info.xml is replaced, not appended to.
                TextWriter writer = new StreamWriter(folder, false);
                serializer.Serialize(writer, this);
                writer.Flush();
                writer.Close();
            }
            catch (Exception e)
            {
                // Any failure is logged with the type and method name and not rethrown, so the
                // caller gets no signal that the file was not written.
                Monitoring.Exception( e, this.GetType()+ " > " + MethodInfoHelper.GetCurrentMethod("SaveToXML"));
            }
        }
    }
}
