using System.Text;

namespace Garmelia.Robot.Util
{
    public static class Base64Helper
    {
        public static string Encode(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }
    }
}
