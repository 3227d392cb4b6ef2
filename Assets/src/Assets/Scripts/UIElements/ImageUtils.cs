/*
 * Reads an image file from a disk path into a new Texture2D and returns null when no file exists
 * there; LoadImage replaces the 2x2 starting size with the image's own.
 */
using System.IO;
using UnityEngine;

namespace Assets.Scripts.UIElements
{
    public class ImageUtils
    {
        private const string nomClasse = "ImageUtils";

        public static Texture2D LoadImageFromAssets(string filePath)
        {
            Texture2D tex = null;
            if (File.Exists(filePath))
            {
                byte[] fileData = File.ReadAllBytes(filePath);
                tex = new Texture2D(2, 2);
                tex.LoadImage(fileData); //..this will auto-resize the texture dimensions.
            }
            return tex;
        }
    }
}
