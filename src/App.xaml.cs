using System.Windows;
using System.Windows.Threading;
using Garmelia.Robot.ActionScript;
using Garmelia.Robot.Forms;
using Garmelia.Robot.FunUI;
using Garmelia.Robot.Job;
using Garmelia.Robot.Model;
using Garmelia.Robot.Util;
using Microsoft.Extensions.DependencyInjection;

namespace Garmelia.Robot
{
    /// <summary>
    /// The start: builds the services, shows the main window with the login window over it and
    /// starts the heartbeat. The program ends when the main window closes.
    /// </summary>
    public partial class App : Application
    {
        public new static App Current => (App)Application.Current;

        public IServiceProvider ServiceProvider { get; private set; }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            ServiceProvider = new ServiceCollection()
                .AddSingleton<MainWindow>()
                .AddSingleton<LoginWindow>()
                .AddSingleton<NotifyWindow>()
                .AddSingleton<NotifyViewModel>()
                .AddSingleton<FriendsList>()
                .AddSingleton<ChatList>()
                .AddSingleton<GroupSendScript>()
                .BuildServiceProvider();

            var mainWindow = ServiceProvider.GetRequiredService<MainWindow>();
            MainWindow = mainWindow;
            ConstObject.TrayNotificationByMessage = ServiceProvider.GetRequiredService<NotifyWindow>();
            mainWindow.Show();
            HeartManager.StartUp();

            var loginWindow = ServiceProvider.GetRequiredService<LoginWindow>();
            loginWindow.Owner = mainWindow;
            loginWindow.Show();
        }

        private void App_Exit(object sender, ExitEventArgs e)
        {
            JobRunner.Stop();
            JobManager.Stop();
            HeartManager.Shutdown();
        }

        /// <summary>
        /// The code throws on purpose for user mistakes and refused calls: the message is shown and
        /// the program goes on.
        /// </summary>
        private void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            LogHelper.WriteError(e.Exception.ToString());
            MessageBox.Show(e.Exception.Message);
            e.Handled = true;
        }
    }
}
