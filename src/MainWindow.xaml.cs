using System.Windows;
using Garmelia.Robot.Forms;
using Garmelia.Robot.FunUI;
using Garmelia.Robot.Util;

namespace Garmelia.Robot
{
    /// <summary>
    /// Two pages: "Info", the tags and message editor beside the job list, and "Pay", the
    /// membership.
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// A pay page made before sign-in shows no prices, so it is made again once signed in.
        /// </summary>
        private bool payPageLoggedIn;

        public MainWindow(FriendsList friendsList, ChatList chatList)
        {
            InitializeComponent();
            FriendsHost.Content = friendsList;
            ChatHost.Content = chatList;
        }

        public void ChangePage(string page)
        {
            if (page == "Pay" && (PayPage.Content == null || !payPageLoggedIn))
            {
                payPageLoggedIn = ConstObject.IsLogin;
                PayPage.Content = new PayControl();
            }
            InfoPage.Visibility = page == "Info" ? Visibility.Visible : Visibility.Collapsed;
            PayPage.Visibility = page == "Pay" ? Visibility.Visible : Visibility.Collapsed;
        }

        private void BtnInfo_Click(object sender, RoutedEventArgs e)
        {
            ChangePage("Info");
        }

        private void BtnPay_Click(object sender, RoutedEventArgs e)
        {
            ChangePage("Pay");
        }
    }
}
