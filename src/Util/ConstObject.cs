using Garmelia.Robot.Network;
using FlaUIApp = FlaUI.Core.Application;

namespace Garmelia.Robot.Util
{
    /// <summary>
    /// State shared by the whole program: the signed-in user, the attached WeChat and the settings.
    /// </summary>
    public static class ConstObject
    {
        public const int ProductId = 210;

        /// <summary>
        /// WeChat's process name, which UiHelper looks up; also the scripts' FormName.
        /// </summary>
        public const string AppName = "WeChat";

        /// <summary>
        /// The unit, in milliseconds, of the scripts' waits.
        /// </summary>
        public const int Delta = 100;

        public static string UserCode;
        public static string AccessToken;
        public static bool IsLogin;
        public static BasicUserInfoRes BasicUserInfo;

        /// <summary>
        /// Asks a running script to end before its next recipient.
        /// </summary>
        public static bool NeedStop;

        public static FlaUIApp flaApp;
        public static FlaUI.UIA3.UIA3Automation automation;

        public static NotifyWindow TrayNotificationByMessage;

        /// <summary>
        /// The vendor server's base address: the environment variable GARMELIA_API_URL, else the
        /// stand-in on this machine.
        /// </summary>
        public static string ApiUrl => Environment.GetEnvironmentVariable("GARMELIA_API_URL") ?? "http://127.0.0.1:5080/";
    }
}
