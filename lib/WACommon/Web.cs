using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using WACommon.Image.Imager;

namespace WACommon.Web
{
    /// <summary>
    /// The signed-in user of the browser's session, as the sign-in pages store it (UserId 0: nobody).
    /// </summary>
    public class WebUser
    {
        public int UserId { get; set; }
        public string DisplayName { get; set; }

        public bool IsAuthenticated
        {
            get { return UserId != 0; }
        }
    }

    public class BasePage : System.Web.UI.Page
    {
        public WebUser CurrentUser
        {
            get { return Session["CurrentUser"] as WebUser ?? new WebUser(); }
        }
    }

    public static class ImageHelper
    {
        /// <summary>
        /// Scales the source picture to the given size and saves it as a JPEG of the given quality.
        /// </summary>
        public static void ResizeImages(string source, string target, Size size, long quality)
        {
            using (System.Drawing.Image original = System.Drawing.Image.FromFile(source))
            using (Bitmap resized = new Bitmap(size.Width, size.Height))
            {
                using (Graphics g = Graphics.FromImage(resized))
                {
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    g.DrawImage(original, 0, 0, size.Width, size.Height);
                }
                Jpeg.Save(resized, target, quality);
            }
        }
    }
}

namespace WACommon.Image.Imager
{
    public static class Jpeg
    {
        /// <summary>
        /// Saves the picture as a JPEG of the given quality (0-100).
        /// </summary>
        public static void Save(System.Drawing.Image image, string path, long quality)
        {
            EncoderParameters parameters = new EncoderParameters(1);
            parameters.Param[0] = new EncoderParameter(Encoder.Quality, quality);
            foreach (ImageCodecInfo codec in ImageCodecInfo.GetImageEncoders())
            {
                if (codec.MimeType == "image/jpeg")
                    image.Save(path, codec, parameters);
            }
        }
    }
}
