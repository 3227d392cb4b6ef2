namespace LibTRANSVERSE.Helper
{
    public class UI_Utils
    {
        /// <param name="bmp">Support BMP</param>
        /// <param name="jpg">Support JPG</param>
        /// <param name="gif">Support GIF</param>
        /// <param name="tiff">Support TIFF</param>
        /// <param name="png">Support PNG</param>
        public static string GetImageFilter(bool bmp = true, bool jpg = true, bool gif = true, bool tiff = true, bool png = true)
        {
            return string.Empty;
        }
    }
}
