using FlaUI.Core.AutomationElements;
using FlaUI.Core.Definitions;
using Garmelia.Robot.AutoUi;
using Garmelia.Robot.Job;
using Garmelia.Robot.Job.Models;
using Garmelia.Robot.Model;
using Garmelia.Robot.Util;
using FlaUIApp = FlaUI.Core.Application;

namespace Garmelia.Robot.ActionScript
{
    public class ContactScript
    {
        /// <summary>
        /// 读取标签和人数
        /// </summary>
        /// <returns></returns>
        public List<TagItem> ReadTags()
        {
            // Opens contacts, then the contact-management window. It reads each label and its
            // member count, and closes that window before returning.
            List<TagItem> list = new List<TagItem>();
            var tagChildItems = OpenTagList(out var listViewWindow);
            var listItems = tagChildItems.FindAllDescendants().Where(cf => cf.ControlType == ControlType.ListItem).ToArray();

            foreach (var colItem in listItems)
            {
                // In each list item, the first Text element is the label name and its next sibling
                // holds the count.
                var content = colItem.FindAllDescendants().FirstOrDefault(cf => cf.ControlType == ControlType.Text);
                var count = content.FindNextElement();
                TagItem tagitem = new TagItem();
                tagitem.TagName = content.Name;
                // The count is kept as the raw displayed text, not parsed to a number.
                tagitem.TagCount = count.Name;
                tagitem.IsCheckAllItem = false;
                list.Add(tagitem);
            }
            // Closed here so the management window is not left open over the main window.
            listViewWindow.Close();
            return list;
        }

        /// <summary>
        /// Opens contacts, then the contact-management window, and returns the element that lists
        /// its tags.
        /// </summary>
        public AutomationElement OpenTagList(out Window listViewWindow)
        {
            var wechat = UiHelper.GetMainForm(ConstObject.AppName, "微信");
            UiHelper.ClickElement(wechat, "通讯录");
            var contactPanel = wechat.FindAllDescendants().Where(p => p.Name == "联系人" && p.ControlType == ControlType.List).FirstOrDefault().Parent;
            if (contactPanel == null)
            {
                LogHelper.WriteError("未找到通讯录");
                throw new Exception("未找到通讯录");
            }

            UiHelper.ElementInList(contactPanel, "通讯录管理", 2, true, 100);
            UiHelper.ClickElement(wechat, "通讯录管理");

            listViewWindow = ConstObject.flaApp.GetAllTopLevelWindows(ConstObject.automation).
                FirstOrDefault(p => p.Title == "通讯录管理");
            // The section named 标签 is clicked only when no visible 无标签 element exists.
            if (!UiHelper.ExistElement(listViewWindow, "无标签"))
            {
                UiHelper.ClickElement(listViewWindow, "标签");
            }
            var tagEl = listViewWindow.FindAllDescendants().First(cf => cf.Name == "标签");
            if (tagEl == null)
            {
                LogHelper.WriteError("找不到标签");
                throw new Exception("找不到标签");
            }
            var tagChildItems = tagEl.FindNextElement();
            if (tagChildItems == null)
            {
                LogHelper.WriteError("找不到子标签");
                throw new Exception("找不到子标签");
            }
            return tagChildItems;
        }

    }
}
