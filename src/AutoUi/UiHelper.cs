using FlaUI.Core.AutomationElements;
using FlaUI.Core.Input;
using HandyControl.Controls;
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using Garmelia.Robot.Util;
using Drawing = System.Drawing;
using FlaUIApp = FlaUI.Core.Application;

namespace Garmelia.Robot.AutoUi
{
    /// <summary>
    /// Static helpers shared by the scripts. The window lookups read the attached application and
    /// automation stored on ConstObject, so Init must run before them.
    /// </summary>
    public static class UiHelper
    {

        /// <summary>
        /// 显示隐藏窗体
        /// </summary>
        /// <param name="hwnd">窗体句柄</param>
        /// <param name="showWay">0：窗体全隐藏，1：窗体全显示，2：窗体最小化，3：窗体最大化</param> 
        /// <returns></returns> 
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int ShowWindow(IntPtr hwnd, int showWay);

        [DllImport("user32.dll ", SetLastError = true)]
        private static extern void SwitchToThisWindow(
            IntPtr hWnd, //handle to the window that should be activated 
            bool fAltTab //restore the window if minimized 
        );

        [DllImport("user32.dll", EntryPoint = "FindWindow")]
        public static extern IntPtr FindWindow(string className, string frmText);

        /// <summary>
        /// Exactly one running process is required. Zero or several throw, so the later attach
        /// always targets a single instance.
        /// </summary>
        public static Process GetProcess(string processName)
        {
            var exProcess = Process.GetProcessesByName(processName); //默认运行一个微信
            if (exProcess.Count() == 0)
            {
                LogHelper.WriteError("微信未启动，请先启动微信！");
                throw new Exception("微信未启动，请先启动微信！");
            }
            else if (exProcess.Count() > 1)
            {
                LogHelper.WriteError("检查到多个微信，请退出多余的微信！");
                throw new Exception("检查到多个微信，请退出多余的微信");
            }

            //检查微信版本 必须3.9.8以上
            Process process = exProcess.First();
            if (process != null)
            {
                // If the main module or its version info cannot be read, the version check is
                // skipped and the process is still returned.
                var module = process.MainModule;
                if (module != null)
                {
                    var versionInfo = FileVersionInfo.GetVersionInfo(module.FileName);
                    if (versionInfo != null)
                    {
                        // Only major, minor and build are compared, so any revision passes.
                        // Version compares numerically: 3.9.10 passes, while 3.9.7 throws.
                        if (new Version(versionInfo.FileMajorPart, versionInfo.FileMinorPart, versionInfo.FileBuildPart) < new Version(3, 9, 8))
                        {
                            throw new Exception("请升级你的微信！当前版本号是" + versionInfo.FileVersion + "至少需要升级到3.9.8");
                        }
                    }
                }
                return process;
            }
            return null;
        }

        public static void Init()
        {
            // Reattaches on every call so the handle follows a restarted process. The UIA3
            // automation object is created once and then reused.
            ConstObject.flaApp = FlaUIApp.Attach(GetProcess(ConstObject.AppName).Id);
            if (ConstObject.automation == null)
            {
                ConstObject.automation = new FlaUI.UIA3.UIA3Automation();
            }
        }
        /// <summary>
        /// 取得一个用于后续操作的窗口
        /// </summary>
        /// <param name="appName"></param>
        /// <param name="mainTitle"></param>
        /// <returns></returns>
        public static FlaUI.Core.AutomationElements.Window GetMainForm(string appName, string mainTitle = "微信")
        {
            Init();

            //查询主窗口
            var allTopWins = ConstObject.flaApp.GetAllTopLevelWindows(ConstObject.automation);
            // With no top-level windows, the executable is started again. After a wait of 10 ×
            // Delta, control falls through to GetMainWindow below.
            if (allTopWins == null || allTopWins.Count() == 0)
            {
                //没找到任何窗口，判断应用是否在运行
                var exProcess = Process.GetProcessesByName(appName).FirstOrDefault();
                if (exProcess != null)
                {
                    var app = exProcess.MainModule;
                    if (app != null)
                    {
                        Process.Start(app.FileName);
                        Thread.Sleep(10 * ConstObject.Delta);
                    }
                }
            }
            else
            {
                //有多个窗口，先清除其它窗口
                var otherWins = allTopWins.Where(p => !(p.Title == mainTitle && p.ClassName == "WeChatMainWndForPC")).ToList();
                // Every top-level window without both the expected title and the main window class
                // is closed before the main window is used.
                if (otherWins != null)
                {
                    foreach (var ow in otherWins)
                    {
                        ow.Close();
                    }
                }

                //寻找主窗口
                var mainWin = allTopWins.FirstOrDefault(p => p.Title == mainTitle && p.ClassName == "WeChatMainWndForPC");
                if (mainWin != null)
                {
                    //恢复正常窗口状态
                    if (mainWin.AsWindow().Patterns.Window.PatternOrDefault != null)
                    {
                        mainWin.AsWindow().Patterns.Window.Pattern.SetWindowVisualState(FlaUI.Core.Definitions.WindowVisualState.Normal);
                    }


                    //移动到正确的位置，必须移动到前面，不然有些页面定位不对
                    mainWin.SetForeground();
                    mainWin.Move(50, 50);
                    return mainWin;
                }
                else
                {
                    //先全部关闭，然后再启动
                    foreach (var ow in allTopWins)
                    {
                        ow.Close();
                    }
                    //重新启动
                    var exProcess = Process.GetProcessesByName(appName).FirstOrDefault();
                    if (exProcess != null)
                    {
                        Process.Start(exProcess.MainModule.FileName); //启动微信窗口
                        Thread.Sleep(10 * ConstObject.Delta);
                    }
                }
            }

            //取得微信主窗口
            var win = ConstObject.flaApp.GetMainWindow(ConstObject.automation);
            // The relaunch paths also end here, so a missing main window after the wait always
            // throws.
            if (win == null)
            {
                LogHelper.WriteError("找不到主窗口，请先关闭应用的其它窗口");
                throw new Exception($"找不到主窗口，请先关闭应用的其它窗口");
            }

            //恢复正常窗口状态
            if (win.AsWindow().Patterns.Window.PatternOrDefault != null)
            {
                win.AsWindow().Patterns.Window.Pattern.SetWindowVisualState(FlaUI.Core.Definitions.WindowVisualState.Normal);
            }
            //移动到正确的位置
            win.SetForeground();
            win.Move(50, 50);


            return win;
        }

        /// <summary>
        /// 判断是否存在某个topName项
        /// </summary>
        /// <param name="el"></param>
        /// <param name="topName"></param>
        /// <returns></returns>
        public static bool CheckListElementInList(FlaUI.Core.AutomationElements.AutomationElement el, string topName)
        {
            var item = el.FindFirstDescendant(cf => cf.ByName(topName));
            // An element that exists but is scrolled off screen counts as absent.
            if (item != null && !item.IsOffscreen)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 滚动列表，直到name项可见
        /// </summary>
        /// <param name="el">the list</param>
        /// <param name="name">the item to bring into view</param>
        /// <param name="wheelLines">wheel lines per scroll</param>
        /// <param name="toTop">scroll toward the top when true, else toward the bottom</param>
        /// <param name="maxTimes">the most scrolls</param>
        public static bool ElementInList(FlaUI.Core.AutomationElements.AutomationElement el, string name, int wheelLines, bool toTop, int maxTimes)
        {
            var rect = el.BoundingRectangle;
            for (int i = 0; i < maxTimes; i++)
            {
                if (CheckListElementInList(el, name))
                {
                    return true;
                }
                Mouse.MoveTo(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
                Mouse.Scroll(toTop ? wheelLines : -wheelLines);
                Thread.Sleep(ConstObject.Delta);
            }
            return CheckListElementInList(el, name);
        }

        /// <summary>
        /// 按名称点击一个元素
        /// </summary>
        /// <param name="parentElement"></param>
        /// <param name="name"></param>
        public static void ClickElement(FlaUI.Core.AutomationElements.AutomationElement parentElement, string name)
        {
            if (parentElement == null)
            {
                LogHelper.WriteError($"父级元素是空元素！");
                throw new Exception($"父级元素未找到");
            }
            // Only the first descendant with this exact name is clicked. The wait of 10 × Delta
            // lets the UI react before the next lookup.
            var item = parentElement.FindFirstDescendant(cf => cf.ByName(name));
            if (item != null)
            {
                DrawHighlight(item);
                item.Click();
                Thread.Sleep(10 * ConstObject.Delta);
                return;
            }


            LogHelper.WriteError($"未找到要点击的元素：{name}");
            throw new Exception($"未找到要点击的元素：{name}");
        }

        /// <summary>
        /// 预留的高亮显示方法，当前不做任何处理
        /// </summary>
        /// <param name="self"></param>
        public static void DrawHighlight(this FlaUI.Core.AutomationElements.AutomationElement self)
        {
        }

        /// <summary>
        /// 寻找子项的下一个兄弟元素
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static FlaUI.Core.AutomationElements.AutomationElement FindNextElement(this FlaUI.Core.AutomationElements.AutomationElement self)
        {
            // Selects only the immediately following sibling. The result is null when this element
            // is the last child.
            return self.FindFirstByXPath("following-sibling::*[1]");
        }

        /// <summary>
        /// 在已知的element中，判断是否存在name指定的子元素，判断子元素的Name属性
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static bool ExistElement(this FlaUI.Core.AutomationElements.AutomationElement el, string name)
        {
            // A null container returns false instead of throwing.
            if (el == null)
            {
                return false;
            }

            // Walks the whole descendant tree and takes the first exact Name match. An off-screen
            // match is treated as not present.
            var existElement = el.FindAllDescendants().Where(p => p.Name == name).FirstOrDefault();
            if (existElement == null)
            {
                return false;
            }

            if (existElement.IsOffscreen)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 随机获取一个大于等于min小于max的随机数
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <returns></returns>
        public static int GetRandomValue(int min, int max)
        {
            // One shared instance is created lazily and reused across calls.
            if (random == null)
            {
                random = new Random((int)DateTime.Now.Ticks);
            }

            // The upper bound is exclusive. min == max returns min, and min > max throws
            // ArgumentOutOfRangeException.
            return random.Next(min, max);
        }

        private static Random? random;
    }

}
