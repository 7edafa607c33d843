using Garmelia.Robot.AutoUi;
using Garmelia.Robot.Job;
using Garmelia.Robot.Job.Models;
using Garmelia.Robot.Model;
using Garmelia.Robot.Util;
using FlaUIApp = FlaUI.Core.Application;
namespace Garmelia.Robot.ActionScript
{
    /// <summary>
    /// 单向发送消息，到某个联系人
    /// </summary>
    public class SingleSendScript
    {
    }
}
