/*
 * Holds the login flag. PropertyChanged is declared but never raised here, so setting IsLoggedIn
 * notifies no binding.
 */
using System.ComponentModel;

namespace Garmelia.Robot.Model
{
    /// <summary>
    /// 登录数据
    /// </summary>
    public class LocalUserModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 是否登录
        /// </summary>
        public bool IsLoggedIn { get; set; }
    }
}
