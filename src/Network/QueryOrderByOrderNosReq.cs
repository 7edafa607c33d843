/*
 * Carries a list of order numbers on top of the BaseReq fields.
 */
using System.Collections.Generic;

namespace Garmelia.Robot.Network
{
	public class QueryOrderByOrderNosReq: BaseReq
    {
        public List<string> OrderNos { get; set; }
    }
}
