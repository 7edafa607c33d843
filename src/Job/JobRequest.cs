/*
 * Paging request body naming the user, device and product, filled from ConstObject and
 * DeviceHelper on construction. Pages default to 10 items.
 */
using Garmelia.Robot.Util;

namespace Garmelia.Robot.Job
{
    public class JobRequest
    {
        public string PcUserCode = ConstObject.UserCode;
        public string PcDevice = DeviceHelper.GetDeviceId();
        public int PcProductId = ConstObject.ProductId;

        public int LastIdx;
        public int PageNo;
        public int PageSize =10;
    }
}
