using System.Security.Cryptography;
using System.Text;

namespace Garmelia.Robot.Util
{
    public static class DeviceHelper
    {
        /// <summary>
        /// The id of this PC, derived from its machine name, so it is the same on every run.
        /// </summary>
        public static string GetDeviceId()
        {
            return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName)));
        }
    }
}
