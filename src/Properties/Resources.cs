using System.Drawing;

namespace WmsApp.Properties
{
    /// <summary>The program's images, embedded in the exe.</summary>
    internal static class Resources
    {
        /// <summary>The delivery-note logo: Resources/torrofen.png is a blank placeholder.</summary>
        internal static Bitmap torrofen
        {
            get { return new Bitmap(typeof(Resources).Assembly.GetManifestResourceStream("torrofen.png")); }
        }
    }
}
