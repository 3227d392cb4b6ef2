/*
 * Mutable description of one layer to merge: a Unity texture, a color, and a ColorMergeType whose
 * default, Alpha, equals Over.
 */
using UnityEngine;

namespace LibTRANSVERSE.Classes
{
    public class ImageToMerge
    {
        public ImageToMerge(Texture2D texture, Color color, ColorMergeType mergeType = ColorMergeType.Alpha)
        {
            Texture = texture;
            Color = color;
            MergeType = mergeType;
        }

        public Texture2D Texture { get; set; }

        public Color Color { get; set; }

        public ColorMergeType MergeType { get; set; }
    }
}
