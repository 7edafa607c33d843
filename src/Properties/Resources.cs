using System.Drawing;

namespace Garmelia.Robot.Properties
{
    /// <summary>
    /// The art that the code reads as typed resources, embedded beside this file.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// The logo drawn into the middle of the QR codes.
        /// </summary>
        internal static Bitmap logo2 => new Bitmap(typeof(Resources).Assembly.GetManifestResourceStream("Garmelia.Robot.Properties.logo2.png")!);
    }
}
